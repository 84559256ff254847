/*
 * Drives the main form, which edits one Attestat record (Dipl) and lists stored records
 * (Attestats), with every read and write going through the IDataService given to the constructor.
 * The view's commands call the private methods. New, Save and Delete end by replacing Dipl with a
 * fresh copy that keeps the shared fields and the grades. A record picked from the list reaches
 * Dipl through the messenger: SendAttestat posts an AttestatMessageCommunicator, and this same
 * instance is registered for it. Subject names that are deleted or renamed in the parameters
 * dialog arrive as messages, and each one rebuilds Dipl.
 */
using FillBlank.Dialogs;
using FillBlank.MessageInfrastructure;
using FillBlank.Model;
using FillBlank.Singleton;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;

namespace FillBlank.ViewModel
{
	public sealed class MainViewModel : ViewModelBase
	{
		/// <summary>
		/// Dipl must be created before ReceiveAttestat runs, because that method registers its
		/// handler only when Dipl is not null. The subject name list is posted once, here, and only
		/// when a data service was given.
		/// </summary>
		public MainViewModel(IDataService dataService)
		{
			this._Proxy = dataService;
			this.subjectNameSingleton = SubjectNameSingleton.Instance();
			this.MainSubjectNames = this.subjectNameSingleton.GetSubjectNames();
			this.Attestats = new ObservableCollection<Attestat>();
			this.Dipl = new Attestat();
			this.Dipl.D1 = DateTime.Now;
			this.Dipl.F6 = DateTime.Now;
			this.Dipl.D3 = DateTime.Now.Year.ToString();
			this.SendCollectionSubjectName();
			this.ReadAllCommand = new RelayCommand(this.GetAttestats);
			this.SaveCommand = new RelayCommand<Attestat>(this.SaveAttestat, this.CanSaveAttestat);
			this.DeleteCommand = new RelayCommand<Attestat>(this.DeleteAttestat, this.CanDeleteAttestat);
			this.DeleteGradeCommand = new RelayCommand(this.DeleteGrade);
			this.NewCommand = new RelayCommand(this.NewAttestat, this.CanNewAttestat);
			this.SearchCommand = new RelayCommand(this.SearchAttestat);
			this.HelpCommand = new RelayCommand(this.Help);
			this.ParamsCommand = new RelayCommand(this.Params);
			this.PrintCommand = new RelayCommand(this.Print);
			this.CheckCommand = new RelayCommand(this.Check);
			this.SendAttestatCommand = new RelayCommand<Attestat>(this.SendAttestat);
			this.SendServiceCommand = new RelayCommand(this.SendService);
			this.TabSelectionChangedCommand = new RelayCommand<object>(this.SetCurrentTab);
			this.ReceiveAttestat();
			this.ReceiveDeleteSubjectName();
			this.ReceiveChangeSubjectName();
		}

		/// <summary>
		/// Stores the tab index that Print and Check pass to DocPDF; it is 0 until the first
		/// change. The parameter must be a boxed int, or the unboxing cast throws
		/// InvalidCastException.
		/// </summary>
		private void SetCurrentTab(object parameter)
		{
			this._CurrentTab = (int)parameter;
		}

		/// <summary>
		/// The command argument is ignored. NewAttestat does not carry D2 or F4 over, so after a
		/// reset Save stays disabled until both fields are filled in again.
		/// </summary>
		private bool CanSaveAttestat(Attestat arg)
		{
			return !string.IsNullOrEmpty(this.Dipl.D2) && !string.IsNullOrEmpty(this.Dipl.F4);
		}

		/// <summary>
		/// A nonzero Id means the record was created through the data service or loaded from it;
		/// only then are New and Delete enabled.
		/// </summary>
		private bool CanNewAttestat()
		{
			return this.Dipl.Id != 0;
		}

		/// <summary>
		/// The new record keeps D1, D3, D5, D7, F1 and F6 but not Id, D2 or F4. The grades are
		/// first copied to a list because, once Dipl is reassigned, this.Dipl names the new record.
		/// Each copy gets Id 0 and keeps only NameId and MarkId, so two stored grades become two
		/// unsaved ones.
		/// </summary>
		private void NewAttestat()
		{
			List<SubjectGrade> grades = new List<SubjectGrade>();
			foreach (SubjectGrade grade in this.Dipl.SubjectGrades)
			{
				grades.Add(grade);
			}
			this.Dipl = new Attestat
			{
				D1 = this.Dipl.D1,
				D3 = this.Dipl.D3,
				D5 = this.Dipl.D5,
				D7 = this.Dipl.D7,
				F1 = this.Dipl.F1,
				F6 = this.Dipl.F6
			};
			foreach (SubjectGrade grade in grades)
			{
				this.Dipl.SubjectGrades.Add(new SubjectGrade
				{
					Id = 0,
					NameId = grade.NameId,
					MarkId = grade.MarkId
				});
			}
		}

		private bool CanDeleteAttestat(Attestat arg)
		{
			return this.Dipl.Id != 0;
		}

		/// <summary>
		/// On Yes, a stored record is deleted through the data service and removed from the list,
		/// and the form is then reset. On No, nothing changes.
		/// </summary>
		private void DeleteAttestat(Attestat obj)
		{
			if (MessageBox.Show("Удалить?", "Потверждение", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				if (obj.Id != 0)
				{
					this._Proxy.DeleteAttestat(obj);
					this.Attestats.Remove(this.Dipl);
				}
				this.NewAttestat();
			}
		}

		/// <summary>
		/// A grade linked to an Attestat is deleted through the data service, and
		/// Dipl.SubjectGrades is left untouched. An unlinked grade is only removed from the form's
		/// collection.
		/// </summary>
		private void DeleteGrade()
		{
			if (this.SelectedGrade != null)
			{
				if (this.SelectedGrade.Attestat != null)
				{
					this._Proxy.DeleteGrade(this.SelectedGrade);
					return;
				}
				this.Dipl.SubjectGrades.Remove(this.SelectedGrade);
			}
		}

		public ViewModelBase CurrentViewModel
		{
			get
			{
				return this._currentViewModel;
			}
			set
			{
				if (this._currentViewModel == value)
				{
					return;
				}
				this._currentViewModel = value;
				base.RaisePropertyChanged("CurrentViewModel");
			}
		}

		/// <summary>
		/// Clearing the list first keeps repeated reads from duplicating entries; the wait cursor
		/// stays until the using block ends.
		/// </summary>
		private void GetAttestats()
		{
			using (new WpfWaitCursor())
			{
				this.Attestats.Clear();
				foreach (Attestat item in this._Proxy.GetAttestats())
				{
					this.Attestats.Add(item);
				}
			}
		}

		/// <summary>
		/// Id 0 marks a record that is not yet stored: it is created, and CreateAttestat's returned
		/// Id is written back. A record with an Id is updated instead and is not added to the list
		/// again.
		/// </summary>
		private void SaveAttestat(Attestat dpl)
		{
			using (new WpfWaitCursor())
			{
				if (dpl.Id == 0)
				{
					dpl.Id = this._Proxy.CreateAttestat(dpl);
					if (dpl.Id != 0)
					{
						this.Attestats.Add(this.Dipl);
					}
				}
				else
				{
					this._Proxy.UpdateAttestat(dpl);
				}
				// The form resets once the record is stored, so the saved record is left in
				// Attestats and Dipl becomes a new blank copy. A record not created stays in the form.
				if (dpl.Id != 0)
				{
					this.NewAttestat();
					base.RaisePropertyChanged("Dipl");
				}
			}
		}

		/// <summary>
		/// The filter runs on the client. Every record is fetched and kept only if D2 starts with
		/// AttestatFio, using the case-sensitive, culture-aware StartsWith. A null AttestatFio
		/// becomes an empty prefix that matches every non-null D2. For the prefix "Ab", "Abc" is
		/// kept and "abc" is not.
		/// </summary>
		private void SearchAttestat()
		{
			this.Attestats.Clear();
			foreach (Attestat item in from e in this._Proxy.GetAttestats()
			where e.D2 != null && e.D2.StartsWith(this.AttestatFio ?? string.Empty)
			select e)
			{
				this.Attestats.Add(item);
			}
		}

		/// <summary>
		/// ReceiveAttestat's handler on this same instance receives the message and makes the
		/// record Dipl. A null argument sends nothing.
		/// </summary>
		private void SendAttestat(Attestat dpl)
		{
			if (dpl != null)
			{
				Messenger.Default.Send<AttestatMessageCommunicator>(new AttestatMessageCommunicator
				{
					MesComAttestat = dpl
				});
			}
		}

		private void SendService()
		{
			if (this._Proxy != null)
			{
				Messenger.Default.Send<DialogMessageCommunicator>(new DialogMessageCommunicator
				{
					MesComIDataService = this._Proxy
				});
			}
		}

		private void SendCollectionSubjectName()
		{
			if (this._Proxy != null)
			{
				Messenger.Default.Send<CollectionSubjectNameMessageCommunicator>(new CollectionSubjectNameMessageCommunicator
				{
					MesComCollectionSubjectName = this.MainSubjectNames
				});
			}
		}

		/// <summary>
		/// Each message replaces Dipl with the carried instance itself; the form then edits that
		/// list entry directly.
		/// </summary>
		private void ReceiveAttestat()
		{
			if (this.Dipl != null)
			{
				Messenger.Default.Register<AttestatMessageCommunicator>(this, delegate(AttestatMessageCommunicator message)
				{
					this.Dipl = message.MesComAttestat;
				});
			}
		}

		private void Help()
		{
			DialogService.Instance.ShowDialog(new HelpViewModel(), "Help");
		}

		private void Params()
		{
			DialogService.Instance.ShowDialog(new ParamsViewModel(), "Параметры");
		}

		private void Print()
		{
			new DocPDF(this.Dipl).Print(this._CurrentTab);
		}

		private void Check()
		{
			new DocPDF(this.Dipl).Check(this._CurrentTab);
		}

		public ObservableCollection<SubjectName> MainSubjectNames
		{
			get
			{
				return this._MainSubjectNames;
			}
			set
			{
				this._MainSubjectNames = value;
				base.RaisePropertyChanged("MainSubjectNames");
			}
		}

		public ObservableCollection<Attestat> Attestats
		{
			get
			{
				return this._Attestats;
			}
			set
			{
				this._Attestats = value;
				base.RaisePropertyChanged("Attestats");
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

		public Attestat Dipl
		{
			get
			{
				return this._Dipl;
			}
			set
			{
				this._Dipl = value;
				base.RaisePropertyChanged("Dipl");
			}
		}

		public SubjectGrade Grad
		{
			get
			{
				return this._Grad;
			}
			set
			{
				this._Grad = value;
				base.RaisePropertyChanged("Grad");
			}
		}

		public SubjectGrade SelectedGrade
		{
			get
			{
				return this._SelGrad;
			}
			set
			{
				this._SelGrad = value;
				base.RaisePropertyChanged("SelectedGrade");
			}
		}

		public string AttestatFio
		{
			get
			{
				return this._AttestatFio;
			}
			set
			{
				this._AttestatFio = value;
				base.RaisePropertyChanged("AttestatFio");
			}
		}

		/// <summary>
		/// Dipl is rebuilt with its Id and all its text and date fields, but only with grades whose
		/// NameId differs from the deleted name's Id. For example, grades with NameId 3, 5 and 7
		/// and a deleted Id of 5 leave new grades for 3 and 7, each with Id 0.
		/// </summary>
		private void ReceiveDeleteSubjectName()
		{
			Messenger.Default.Register<DeleteSubjectNameMessageCommunicator>(this, delegate(DeleteSubjectNameMessageCommunicator message)
			{
				int id = message.MesComSubjectName.Id;
				if (this.Dipl != null)
				{
					this.SubjectNameChanged = true;
					List<SubjectGrade> grades = new List<SubjectGrade>();
					foreach (SubjectGrade grade in this.Dipl.SubjectGrades)
					{
						grades.Add(grade);
					}
					// The initializer reads this.Dipl before the assignment, so it copies the old
					// values; attestat then names the new record.
					Attestat attestat = this.Dipl = new Attestat
					{
						Id = this.Dipl.Id,
						D1 = this.Dipl.D1,
						D2 = this.Dipl.D2,
						D3 = this.Dipl.D3,
						D5 = this.Dipl.D5,
						D7 = this.Dipl.D7,
						F1 = this.Dipl.F1,
						F4 = this.Dipl.F4,
						F6 = this.Dipl.F6
					};
					foreach (SubjectGrade grade in grades)
					{
						if (grade.NameId != id)
						{
							attestat.SubjectGrades.Add(new SubjectGrade
							{
								Id = 0,
								NameId = grade.NameId,
								MarkId = grade.MarkId
							});
						}
					}
				}
			});
		}

		private bool SubjectNameChanged { get; set; }

		/// <summary>
		/// Dipl is rebuilt as for a deleted name, except that every grade is kept, each as a new
		/// grade with Id 0. Assigning the new instance raises the Dipl notification, so bound views
		/// re-read the record.
		/// </summary>
		private void ReceiveChangeSubjectName()
		{
			Messenger.Default.Register<ChangeSubjectNameMessageCommunicator>(this, delegate(ChangeSubjectNameMessageCommunicator message)
			{
				if (this.Dipl != null)
				{
					this.SubjectNameChanged = true;
					List<SubjectGrade> grades = new List<SubjectGrade>();
					foreach (SubjectGrade grade in this.Dipl.SubjectGrades)
					{
						grades.Add(grade);
					}
					Attestat attestat = this.Dipl = new Attestat
					{
						Id = this.Dipl.Id,
						D1 = this.Dipl.D1,
						D2 = this.Dipl.D2,
						D3 = this.Dipl.D3,
						D5 = this.Dipl.D5,
						D7 = this.Dipl.D7,
						F1 = this.Dipl.F1,
						F4 = this.Dipl.F4,
						F6 = this.Dipl.F6
					};
					foreach (SubjectGrade grade in grades)
					{
						attestat.SubjectGrades.Add(new SubjectGrade
						{
							Id = 0,
							NameId = grade.NameId,
							MarkId = grade.MarkId
						});
					}
				}
			});
		}

		public RelayCommand ReadAllCommand { get; set; }

		public RelayCommand<Attestat> SaveCommand { get; set; }

		public RelayCommand<Attestat> DeleteCommand { get; set; }

		public RelayCommand DeleteGradeCommand { get; set; }

		public RelayCommand NewCommand { get; set; }

		public RelayCommand SearchCommand { get; set; }

		public RelayCommand<Attestat> SendAttestatCommand { get; set; }

		public RelayCommand SendServiceCommand { get; set; }

		public RelayCommand HelpCommand { get; set; }

		public RelayCommand ParamsCommand { get; set; }

		public RelayCommand PrintCommand { get; set; }

		public RelayCommand CheckCommand { get; set; }

		public ICommand TabSelectionChangedCommand { get; set; }

		private int _CurrentTab;

		private SubjectNameSingleton subjectNameSingleton;

		private IDataService _Proxy;

		private ObservableCollection<SubjectName> _MainSubjectNames;

		private ViewModelBase _currentViewModel;

		private ObservableCollection<Attestat> _Attestats;

		private SubjectName _SubjectNameObj;

		private Attestat _Dipl;

		private SubjectGrade _Grad;

		private SubjectGrade _SelGrad;

		private string _AttestatFio;
	}
}
