/*
 * Keeps one static name for all view models, so SetName on any instance changes what DisplayName
 * returns for every instance.
 */
using GalaSoft.MvvmLight;

namespace FillBlank.ViewModel
{
	public static class ViewModelBaseExtension
	{
		public static void SetName(this ViewModelBase vmb, string str)
		{
			ViewModelBaseExtension._Name = str;
		}

		public static string DisplayName(this ViewModelBase vmb)
		{
			return ViewModelBaseExtension._Name;
		}

		public static string _Name;
	}
}
