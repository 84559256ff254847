/*
 * Opens Help.xps read-only, resolving the relative path against the working directory, and exposes
 * its fixed document sequence as XpsDoc for the view to bind.
 */
using GalaSoft.MvvmLight;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace FillBlank.ViewModel
{
	public sealed class HelpViewModel : ViewModelBase
	{
		public HelpViewModel()
		{
			this.XpsDoc = new XpsDocument("Help.xps", System.IO.FileAccess.Read).GetFixedDocumentSequence();
		}

		public IDocumentPaginatorSource XpsDoc
		{
			get
			{
				return this._xpsDoc;
			}
			set
			{
				this._xpsDoc = value;
				base.RaisePropertyChanged("XpsDoc");
			}
		}

		private IDocumentPaginatorSource _xpsDoc;
	}
}
