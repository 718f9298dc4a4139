using System.Collections.Generic;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    /// <summary>
    /// Marks required entries that are registered in lst_Entry.
    /// </summary>
    public class ControlsViewModel : BaseViewModel
    {
        #region Member & Constructor
        public bool _CheckValidation = false;
        /// <summary>
        /// Setting this to true paints every entry in lst_Entry that has null or empty text red;
        /// the other entries, and all of them when it is set to false, go back to the default.
        /// </summary>
        public bool CheckValidation
        {
            get { return _CheckValidation; }
            set
            {
                _CheckValidation = value;
                foreach (AdvEntry item in lst_Entry)
                {
                    if (value && string.IsNullOrEmpty(item.Text))
                    {
                        item.BackgroundColor = Color.Red;
                    }
                    else
                    {
                        item.BackgroundColor = Color.Default;
                    }
                }
                OnPropertyChanged("CheckValidation");
            }
        }

        public List<AdvEntry> lst_Entry = new List<AdvEntry>();

        #endregion
    }
}
