/*
 * View models for a push-message screen. BasepushViewModel raises PropertyChanged for Title and
 * IsBusy. MainPageViewModel fills Messages from the stored messages when it is constructed, then
 * appends each message later published under "Message" through MessagingCenter. MessageViewModel
 * is one row of that list.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace AlteDor.Mobile
{
    public class BasepushViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        string title;
        bool isBusy;

        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }

        public bool IsBusy { get { return isBusy; } set { isBusy = value; RaisePropertyChanged("IsBusy"); } }


        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so Messages and
        /// OutGoingText can call this without arguments.
        /// </summary>
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = "")
        {
            // Copying the handler into a local first means a subscriber removed between the null
            // check and the call cannot cause a null reference.
            var pc = PropertyChanged;
            if (pc != null)
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }


    public class MainPageViewModel : BasepushViewModel
    {
        private ObservableCollection<MessageViewModel> messagesList;
        private String outgoingText;

        public MainPageViewModel()
        {
            // Messages is assigned before loading so Add has a collection to fill; its setter also
            // raises PropertyChanged.
            Messages = new ObservableCollection<MessageViewModel>();

            var dataStore = DependencyService.Get<IDataStore>();

            var result = dataStore.LoadMessages();
            foreach (var item in result)
            {
                // Each row's Title is the shared AppTitle from GlobalConfigs rather than message
                // data, and the model's MessagDateTime becomes MessageDateTime.
                var mvm = new MessageViewModel()
                {
                    Id = item.Id,
                    IsIncoming = item.IsIncoming,
                    MessageDateTime = item.MessagDateTime,
                    Title = GlobalConfigs.Configs.AppTitle,
                    Text = item.Text
                };
                Messages.Add(mvm);
            }
            // Only messages sent as Send<object, Models.Message> with the key "Message" reach this
            // handler. Rows are mapped the same way as stored ones and appended in arrival order.
            MessagingCenter.Subscribe<object, Models.Message>(this, "Message", (sender, msg) =>
            {
                var mvm = new MessageViewModel()
                {
                    Id = msg.Id,
                    IsIncoming = msg.IsIncoming,
                    MessageDateTime = msg.MessagDateTime,
                    Title = GlobalConfigs.Configs.AppTitle,
                    Text = msg.Text
                };
                Messages.Add(mvm);
            }
            );
        }

        public ObservableCollection<MessageViewModel> Messages
        {
            get { return messagesList; }
            set { messagesList = value; RaisePropertyChanged(); }
        }

        public String OutGoingText
        {
            get { return outgoingText; }
            set { outgoingText = value; RaisePropertyChanged(); }
        }
    }

    /// <summary>
    /// One row of the message list.
    /// </summary>
    public class MessageViewModel : BasepushViewModel
    {
        /// <summary>
        /// Unlike Title and IsBusy, these properties raise no change notification, so changes made
        /// after a row is bound are not pushed to the view.
        /// </summary>
        public int Id { get; set; }
        public bool IsIncoming { get; set; }
        public DateTime MessageDateTime { get; set; }
        public string Text { get; set; }
    }
}
