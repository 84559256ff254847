/*
 * Backs the parameters dialog, which edits print settings held in an ISettingsModel and maintains
 * the subject name list through the data service. The settings properties forward to that model
 * and raise a notification only when a value changes. OK saves the model and posts the
 * "MainDialogClose" string message; it is enabled only while the model reports changes. Adding,
 * deleting or renaming a name updates the data service and SubjectNames, then posts a message so
 * the main form can adjust its record. The name list and the data service both come from
 * SubjectNameSingleton.
 */
using FillBlank.Dialogs;
using FillBlank.MessageInfrastructure;
using FillBlank.Model;
using FillBlank.Singleton;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace FillBlank.ViewModel
{
	public sealed class ParamsViewModel : ViewModelBase
	{
		/// <summary>
		/// NewSubjectName must run before ReceiveSubjectName, which registers its handler only when
		/// SubjectNameObj is already set. Setting SubjectNameChanged to false here posts nothing.
		/// </summary>
		public ParamsViewModel()
		{
			this.TTFnames = new List<FontFamily>();
			this.TTFnames.Add(new FontFamily("Times New Roman"));
			this.TTFnames.Add(new FontFamily("Arial"));
			this.TTFnames.Add(new FontFamily("Courier New"));
			this.SubjectNameChanged = false;
			this.subjectNameSingleton = SubjectNameSingleton.Instance();
			this.SubjectNames = this.subjectNameSingleton.GetSubjectNames();
			this.Proxy = this.subjectNameSingleton.GetProxy;
			this.NewSubjectName();
			this.OK = new RelayCommand(this.OkExecute, this.CanOkExecute);
			this.AddSubjectNameCommand = new RelayCommand(this.AddSubjectName, this.CanAddSubjectName);
			this.DeleteSubjectNameCommand = new RelayCommand<SubjectName>(this.DeleteSubjectName, this.CanDeleteSubjectName);
			this.SendSubjectNameCommand = new RelayCommand<SubjectName>(this.SendSubjectName);
			this.ReceiveSubjectName();
		}

		public ObservableCollection<SubjectName> SubjectNames
		{
			get
			{
				return this._SubjectNames;
			}
			set
			{
				this._SubjectNames = value;
				base.RaisePropertyChanged("SubjectNames");
			}
		}

		public SubjectName SubjectNameObj
		{
			get
			{
				return this._SubjectNameObj;
			}
			set
			{
				this._SubjectNameObj = value;
				base.RaisePropertyChanged("SubjectNameObj");
			}
		}

		public string NewSubjectNameString
		{
			get
			{
				return this._NewSubjectNameString;
			}
			set
			{
				this._NewSubjectNameString = value;
				base.RaisePropertyChanged("NewSubjectNameString");
			}
		}

		public ICommand OK { get; private set; }

		public ICommand Cancel { get; private set; }

		public ICommand SelectFontCommand { get; private set; }

		public ICommand Settings { get; private set; }

		public ICommand ComboSelectionChangedCommand { get; private set; }

		public ICommand AddSubjectNameCommand { get; private set; }

		public ICommand DeleteSubjectNameCommand { get; private set; }

		public RelayCommand<SubjectName> SendSubjectNameCommand { get; set; }

		public RelayCommand<bool> SendSubjectNameInformCommand { get; set; }

		public RelayCommand ReadSubjectNamesCommand { get; set; }

		private void OkExecute()
		{
			this._settings.Save();
			Messenger.Default.Send<string>("MainDialogClose");
		}

		private bool CanOkExecute()
		{
			return this._settings.Modified;
		}

		private void NewSubjectName()
		{
			this.SubjectNameObj = new SubjectName
			{
				Id = 0,
				Name = this.NewSubjectNameString
			};
		}

		/// <summary>
		/// The typed text becomes a new SubjectName with Id 0, and CreateSubjectName supplies its
		/// stored Id. NewSubjectNameString is cleared whether or not the create worked, which
		/// disables the command until new text is entered.
		/// </summary>
		private void AddSubjectName()
		{
			this.SubjectNameObj = new SubjectName
			{
				Id = 0,
				Name = this.NewSubjectNameString
			};
			this.SubjectNameObj.Id = this.Proxy.CreateSubjectName(this.SubjectNameObj);
			// CreateSubjectName returns 0 on failure, and then the name is neither listed nor
			// sent.
			if (this.SubjectNameObj.Id != 0)
			{
				this.SubjectNames.Add(this.SubjectNameObj);
				this.SendAddSubjectName(this.SubjectNameObj);
			}
			this.NewSubjectNameString = null;
		}

		/// <summary>
		/// Only null disables the command; an empty string is not null, so it enables adding too.
		/// </summary>
		private bool CanAddSubjectName()
		{
			return this.NewSubjectNameString != null;
		}

		/// <summary>
		/// Works on the selected SubjectNameObj, not on the command argument. A name with Id 0 is
		/// only removed from the list, while a stored name is also deleted through the data
		/// service. The message posted last makes the main form drop grades that carry this name's
		/// Id.
		/// </summary>
		private void DeleteSubjectName(SubjectName obj)
		{
			// The list clears its selection, and with it SubjectNameObj, once the selected name is
			// removed, so the name is kept here for the message.
			SubjectName subjectNameObj = this.SubjectNameObj;
			if (subjectNameObj.Id != 0)
			{
				this._serviceProxy.DeleteSubjectName(subjectNameObj);
			}
			this.SubjectNames.Remove(subjectNameObj);
			this.SendDeletedSubjectName(subjectNameObj);
		}

		/// <summary>
		/// Tells recipients of AddSubjectNameMessageCommunicator about the stored name; null sends
		/// nothing.
		/// </summary>
		private void SendAddSubjectName(SubjectName spl)
		{
			if (spl != null)
			{
				Messenger.Default.Send<AddSubjectNameMessageCommunicator>(new AddSubjectNameMessageCommunicator
				{
					MesComSubjectName = spl
				});
			}
		}

		private void SendDeletedSubjectName(SubjectName spl)
		{
			if (spl != null)
			{
				Messenger.Default.Send<DeleteSubjectNameMessageCommunicator>(new DeleteSubjectNameMessageCommunicator
				{
					MesComSubjectName = spl
				});
			}
		}

		private void SendChangeSubjectName(SubjectName spl)
		{
			if (spl != null)
			{
				Messenger.Default.Send<SubjectNameMessageCommunicator>(new SubjectNameMessageCommunicator
				{
					MesComSubjectName = spl
				});
			}
		}

		private bool CanDeleteSubjectName(SubjectName obj)
		{
			// Enabled only for a stored name (Id other than 0), none while nothing is selected. The
			// parameter is not used.
			return this.SubjectNameObj != null && this.SubjectNameObj.Id != 0;
		}

		/// <summary>
		/// Each settings property below reads and writes _settings directly. The equality check
		/// skips both the write and the notification when the value is unchanged.
		/// </summary>
		public string Caption
		{
			get
			{
				return this._settings.Caption;
			}
			set
			{
				if (this._settings.Caption == value)
				{
					return;
				}
				this._settings.Caption = value;
				base.RaisePropertyChanged("Caption");
			}
		}

		public int DTop
		{
			get
			{
				return this._settings.DTop;
			}
			set
			{
				if (this._settings.DTop == value)
				{
					return;
				}
				this._settings.DTop = value;
				base.RaisePropertyChanged("DTop");
			}
		}

		public int DLeft
		{
			get
			{
				return this._settings.DLeft;
			}
			set
			{
				if (this._settings.DLeft == value)
				{
					return;
				}
				this._settings.DLeft = value;
				base.RaisePropertyChanged("DLeft");
			}
		}

		public int FTop
		{
			get
			{
				return this._settings.FTop;
			}
			set
			{
				if (this._settings.FTop == value)
				{
					return;
				}
				this._settings.FTop = value;
				base.RaisePropertyChanged("FTop");
			}
		}

		public int FLeft
		{
			get
			{
				return this._settings.FLeft;
			}
			set
			{
				if (this._settings.FLeft == value)
				{
					return;
				}
				this._settings.FLeft = value;
				base.RaisePropertyChanged("FLeft");
			}
		}

		public int BTop
		{
			get
			{
				return this._settings.BTop;
			}
			set
			{
				if (this._settings.BTop == value)
				{
					return;
				}
				this._settings.BTop = value;
				base.RaisePropertyChanged("BTop");
			}
		}

		public int BLeft
		{
			get
			{
				return this._settings.BLeft;
			}
			set
			{
				if (this._settings.BLeft == value)
				{
					return;
				}
				this._settings.BLeft = value;
				base.RaisePropertyChanged("BLeft");
			}
		}

		/// <summary>
		/// The double is compared with ==, so only an exact match counts as unchanged; 12.0 and
		/// 12.000001 are different.
		/// </summary>
		public double FntTitleSize
		{
			get
			{
				return this._settings.FntTitleSize;
			}
			set
			{
				if (this._settings.FntTitleSize == value)
				{
					return;
				}
				this._settings.FntTitleSize = value;
				base.RaisePropertyChanged("FntTitleSize");
			}
		}

		public double FntTextSize
		{
			get
			{
				return this._settings.FntTextSize;
			}
			set
			{
				if (this._settings.FntTextSize == value)
				{
					return;
				}
				this._settings.FntTextSize = value;
				base.RaisePropertyChanged("FntTextSize");
			}
		}

		public double FntDataSize
		{
			get
			{
				return this._settings.FntDataSize;
			}
			set
			{
				if (this._settings.FntDataSize == value)
				{
					return;
				}
				this._settings.FntDataSize = value;
				base.RaisePropertyChanged("FntDataSize");
			}
		}

		public FontFamily FntTitle
		{
			get
			{
				return this._settings.FntTitle;
			}
			set
			{
				if (this._settings.FntTitle == value)
				{
					return;
				}
				this._settings.FntTitle = value;
				base.RaisePropertyChanged("FntTitle");
			}
		}

		public FontFamily FntText
		{
			get
			{
				return this._settings.FntText;
			}
			set
			{
				if (this._settings.FntText == value)
				{
					return;
				}
				this._settings.FntText = value;
				base.RaisePropertyChanged("FntText");
			}
		}

		public FontFamily FntData
		{
			get
			{
				return this._settings.FntData;
			}
			set
			{
				if (this._settings.FntData == value)
				{
					return;
				}
				this._settings.FntData = value;
				base.RaisePropertyChanged("FntData");
			}
		}

		/// <summary>
		/// This instance registered for this message in ReceiveSubjectName, so the sent name
		/// becomes SubjectNameObj here as well as reaching other recipients. Null sends nothing.
		/// </summary>
		private void SendSubjectName(SubjectName spl)
		{
			if (spl != null)
			{
				Messenger.Default.Send<SubjectNameMessageCommunicator>(new SubjectNameMessageCommunicator
				{
					MesComSubjectName = spl
				});
			}
		}

		private void ReceiveDataService()
		{
			Messenger.Default.Register<DialogMessageCommunicator>(this, delegate(DialogMessageCommunicator message)
			{
				this.Proxy = message.MesComIDataService;
			});
		}

		private void ReceiveSubjectName()
		{
			if (this.SubjectNameObj != null)
			{
				Messenger.Default.Register<SubjectNameMessageCommunicator>(this, delegate(SubjectNameMessageCommunicator message)
				{
					this.SubjectNameObj = message.MesComSubjectName;
				});
			}
		}

		public List<FontFamily> TTFnames
		{
			get
			{
				return this._TTFnames;
			}
			set
			{
				this._TTFnames = value;
			}
		}

		private void GetSubjectNames()
		{
			using (new WpfWaitCursor())
			{
				this.SubjectNames = this.subjectNameSingleton.GetSubjectNames();
			}
		}

		/// <summary>
		/// The same backing field is used by DeleteSubjectName; it is set from the singleton in the
		/// constructor.
		/// </summary>
		public IDataService Proxy
		{
			get
			{
				return this._serviceProxy;
			}
			set
			{
				this._serviceProxy = value;
				base.RaisePropertyChanged("Proxy");
			}
		}

		/// <summary>
		/// Each assignment of true posts a ChangeSubjectNameMessageCommunicator carrying the
		/// current SubjectNameObj, even if the flag was already true; false posts nothing. The main
		/// view model handles the message by rebuilding its record.
		/// </summary>
		private bool SubjectNameChanged
		{
			get
			{
				return this._SubjectNameChanged;
			}
			set
			{
				this._SubjectNameChanged = value;
				if (this._SubjectNameChanged)
				{
					Messenger.Default.Send<ChangeSubjectNameMessageCommunicator>(new ChangeSubjectNameMessageCommunicator
					{
						MesComSubjectName = this.SubjectNameObj
					});
				}
			}
		}

		/// <summary>
		/// Created on first read and then cached. It opens a rename dialog seeded with the selected
		/// name and acts only if the returned name differs. The list item at the same index is
		/// replaced by a new SubjectName with the same Id, so the ObservableCollection raises
		/// remove and insert notifications; SubjectNameObj must therefore be an item of
		/// SubjectNames. SubjectNameChanged is set last so that the posted message carries the
		/// renamed object. The command is enabled only for a selected, stored name.
		/// </summary>
		public ICommand UpdateSubjectNameCommand
		{
			get
			{
				if (this._UpdateSubjectNameCommand == null)
				{
					this._UpdateSubjectNameCommand = new RelayCommand(delegate
					{
						ChangeNameViewModel changeNameViewModel = new ChangeNameViewModel
						{
							NewName = this.SubjectNameObj.Name
						};
						DialogService.Instance.ShowDialog(changeNameViewModel, "Корректировка имени");
						if (this.SubjectNameObj.Name != changeNameViewModel.NewName)
						{
							int index = this.SubjectNames.IndexOf(this.SubjectNameObj);
							SubjectName subjectName = new SubjectName
							{
								Name = changeNameViewModel.NewName,
								Id = this.SubjectNameObj.Id
							};
							this.SubjectNames.RemoveAt(index);
							this.SubjectNames.Insert(index, subjectName);
							this.SubjectNameObj = subjectName;
							this.Proxy.UpdateSubjectName(this.SubjectNameObj);
							this.SubjectNameChanged = true;
						}
					}, () => this.SubjectNameObj != null && this.SubjectNameObj.Id != 0);
				}
				return this._UpdateSubjectNameCommand;
			}
		}

		/// <summary>
		/// Obtained from SettingsModelBuilder when this view model is created; all the settings
		/// properties, OK and its enabled check work on it.
		/// </summary>
		private readonly ISettingsModel _settings = SettingsModelBuilder.GetNewSettings();

		private SubjectNameSingleton subjectNameSingleton;

		private ObservableCollection<SubjectName> _SubjectNames;

		private SubjectName _SubjectNameObj;

		private string _NewSubjectNameString;

		private IDataService _serviceProxy;

		private List<FontFamily> _TTFnames;

		private bool _SubjectNameChanged;

		private ICommand _UpdateSubjectNameCommand;
	}
}
