/*
 * Serializable save model holding only the count of shark bites.
 */
using System;


namespace Save.Models
{
    [Serializable]
    public class SharkJson
    {
        public int BitesCount = 0;
    }
}
