/*
 * Exposes each field of one HolterEntry as a bindable property. Every setter writes straight into
 * the wrapped entry, raises PropertyChanged with the property's own name and sets IsDirty, even
 * when the value is unchanged. Save uses Mode to choose between inserting a new record and
 * updating an existing one, then clears IsDirty.
 */
using System;
using HolterDatabase.Model;

namespace HolterDatabase.ViewModel
{
    public class HolterEntryViewModel : ViewModel
    {
        /// <summary>
        /// Held by reference, so edits through this view model change the caller's entry at once.
        /// </summary>
        HolterEntry holterEntry;
        public HolterEntryViewModel(HolterEntry holterEntry) 
        {
            this.holterEntry = holterEntry;
        }

        /// <summary>
        /// The same pattern repeats for every field below: store the value, notify bindings, then
        /// mark the view model dirty.
        /// </summary>
        public string FirstName 
        {
            get { return holterEntry.FirstName; }
            set 
            {
                holterEntry.FirstName = value;
                OnPropertyChanged("FirstName");
                IsDirty = true;
            }
        }

        public string LastName
        {
            get { return holterEntry.LastName; }
            set 
            {
                holterEntry.LastName = value;
                OnPropertyChanged("LastName");
                IsDirty = true;
            }
        }

        /// <summary>
        /// Null stays null and is passed to the database as is.
        /// </summary>
        public DateTime? BirthDate
        {
            get { return holterEntry.BirthDate; }
            set
            {
                holterEntry.BirthDate = value;
                OnPropertyChanged("BirthDate");
                IsDirty = true;
            }
        }

        public string Adress
        {
            get { return holterEntry.Adress; }
            set
            {
                holterEntry.Adress = value;
                OnPropertyChanged("Adress");
                IsDirty = true;
            }
        }

        public string Phone
        {
            get { return holterEntry.Phone; }
            set
            {
                holterEntry.Phone = value;
                OnPropertyChanged("Phone");
                IsDirty = true;
            }
        }

        public DateTime? OutDate
        {
            get { return holterEntry.OutDate; }
            set
            {
                holterEntry.OutDate = value;
                OnPropertyChanged("OutDate");
                IsDirty = true;
            }
        }

        public TimeSpan? OutTime
        {
            get { return holterEntry.OutTime; }
            set
            {
                holterEntry.OutTime = value;
                OnPropertyChanged("OutTime");
                IsDirty = true;
            }
        }

        public DateTime? PlayDate
        {
            get { return holterEntry.PlayDate; }
            set
            {
                holterEntry.PlayDate = value;
                OnPropertyChanged("PlayDate");
                IsDirty = true;
            }
        }

        public string Indication
        {
            get { return holterEntry.Indication; }
            set
            {
                holterEntry.Indication = value;
                OnPropertyChanged("Indication");
                IsDirty = true;
            }
        }

        public string Treatment
        {
            get { return holterEntry.Treatment; }
            set
            {
                holterEntry.Treatment = value;
                OnPropertyChanged("Treatment");
                IsDirty = true;
            }
        }

        public string Comment
        {
            get { return holterEntry.Comment; }
            set
            {
                holterEntry.Comment = value;
                OnPropertyChanged("Comment");
                IsDirty = true;
            }
        }

        public string Conclusion
        {
            get { return holterEntry.Conclusion; }
            set
            {
                holterEntry.Conclusion = value;
                OnPropertyChanged("Conclusion");
                IsDirty = true;
            }
        }

        public string Doctor
        {
            get { return holterEntry.Doctor; }
            set
            {
                holterEntry.Doctor = value;
                OnPropertyChanged("Doctor");
                IsDirty = true;
            }
        }

        /// <summary>
        /// Update uses this id to pick the holter row; changing it makes Save overwrite a different
        /// record. Insert ignores it.
        /// </summary>
        public int HolterId
        {
            get { return holterEntry.HolterId; }
            set
            {
                holterEntry.HolterId = value;
                OnPropertyChanged("HolterId");
                IsDirty = true;
            }
        }

        /// <summary>
        /// Update writes the patient row with this id and points the holter row at it.
        /// </summary>
        public int PatientId
        {
            get { return holterEntry.PatientId; }
            set 
            {
                holterEntry.PatientId = value;
                OnPropertyChanged("PatientId");
                IsDirty = true;
            }
        }

        /// <summary>
        /// False here may also mean the column was null when the entry was read from a row.
        /// </summary>
        public bool Payment
        {
            get { return holterEntry.Payment; }
            set
            {
                holterEntry.Payment = value;
                OnPropertyChanged("Payment");
                IsDirty = true;
            }
        }

        public bool Validated
        {
            get { return holterEntry.Validated; }
            set
            {
                holterEntry.Validated = value;
                OnPropertyChanged("Validated");
                IsDirty = true;
            }
        }

        /// <summary>
        /// Duration and ExamNumber read as 0 when the source column was null.
        /// </summary>
        public int Duration
        {
            get { return holterEntry.Duration; }
            set
            {
                holterEntry.Duration = value;
                OnPropertyChanged("Duration");
                IsDirty = true;
            }
        }

        public DateTime? ReturnDate
        {
            get { return holterEntry.ReturnDate; }
            set
            {
                holterEntry.ReturnDate = value;
                OnPropertyChanged("ReturnDate");
                IsDirty = true;
            }
        }

        public int ExamNumber
        {
            get { return holterEntry.ExamNumber; }
            set
            {
                holterEntry.ExamNumber = value;
                OnPropertyChanged("ExamNumber");
                IsDirty = true;
            }
        }

        public bool Internal
        {
            get { return holterEntry.Internal; }
            set
            {
                holterEntry.Internal = value;
                OnPropertyChanged("Internal");
                IsDirty = true;
            }
        }

        /// <summary>
        /// Must be set before Save; Creation inserts new rows, and any other value updates existing
        /// ones.
        /// </summary>
        public HolterEntryViewModelMode Mode { get; set; }

        /// <summary>
        /// If Insert or Update throws, the exception propagates and IsDirty keeps its value,
        /// because the reset below is never reached.
        /// </summary>
        public void Save()
        {
            if (Mode == HolterEntryViewModelMode.Creation)
                holterEntry.Insert();
            else
                holterEntry.Update();

            IsDirty = false;
        }
    }
}
