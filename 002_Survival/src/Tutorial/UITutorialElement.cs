/*
 * Holds one tutorial step, matched by its Uid. Activate shows the step's element and background
 * and moves its touch target to the last sibling, which Unity UI draws on top. Deactivate hides
 * both and moves the target to first.
 */
using System;
using Acme.Analytics;
using Acme.Helpers;
using Survival.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Tutorial
{
    [Serializable]
    public class UITutorialElement
    {
        [SerializeField] private string _uid;
        [SerializeField] private GameObject _element;
        [SerializeField] private GameObject _background;
        [SerializeField] private Transform _elementTouch;
        public string Uid => _uid;

        public void Activate()
        {
            _element.SetActive(true);
            _background.SetActive(true);
            _elementTouch.SetAsLastSibling();
        }

        public void Deactivate()
        {
            _element.SetActive(false);
            _background.SetActive(false);
            _elementTouch.SetAsFirstSibling();
        }
    }
}
