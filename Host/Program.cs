using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("Survival host");
			return 0;
		}
	}
}
