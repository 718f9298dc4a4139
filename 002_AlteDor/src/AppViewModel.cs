/*
 * Holds login, credential and progress state for the UI to bind to, and every setter except
 * RowHeight's raises a change notification. Setting LoginStatus to true calls DoStart, which runs
 * a 100-step background timer in doProcessing and reports each step through a Progress<int> that
 * updates ProgressValue and TimeValue. Setting it to false calls App.PageMain.ChangeGrid and
 * blanks the shown user name.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using PCLCrypto;
using Xamarin.Forms;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity;

namespace AlteDor
{
    public class AppViewModel : BaseViewModel
    {
        /// <summary>
        /// This value is read on every step. doProcessing waits this value times 10 ms (500 gives 5
        /// s, so about 500 s over 100 steps), and the callback scales percent by it, so 40 percent
        /// gives TimeValue 200.
        /// </summary>
        public static int _AllProgressValue = 500;

        bool _LoginStatus;
        public bool LoginStatus
        {
            get
            {
                return _LoginStatus;
            }
            set
            {
                _LoginStatus = value;
                // NotLoginStatus is kept as the inverse so views can bind to either login state.
                NotLoginStatus = !_LoginStatus;
                if (_LoginStatus)
                {
                    
                    // Starts a progress run without awaiting it, so the setter returns while the
                    // run continues.
                    DoStart();
                   
                    LoginStatusName = "خروج";
                    RowHeight = GridLength.Auto;
                    // Assigns the stored value to itself, which only re-raises the LoginUserName
                    // notification.
                    LoginUserName = _LoginUserName;
                }
                else
                {                    
                    App.PageMain.ChangeGrid();
                   
                    LoginStatusName = "ورود";
                    RowHeight = new GridLength(1, GridUnitType.Star);
                    LoginUserName = "";
                }
                OnPropertyChanged("LoginStatus");
            }
        }
        bool _NotLoginStatus;
        public bool NotLoginStatus
        {
            get
            {
                return _NotLoginStatus;
            }
            set
            {
                _NotLoginStatus = value;
                OnPropertyChanged("NotLoginStatus");
            }
        }


        bool _IsLoading;
        string _LoginStatusName;
        public string LoginStatusName
        {
            get
            {
                return _LoginStatusName;
            }
            set
            {
                _LoginStatusName = value;
                OnPropertyChanged("LoginStatusName");
            }
        }
        public GridLength RowHeight { get; set; }
        string _UserName;
        string _Password;
        string _LoginUserName;
        public string LoginUserName
        {
            get
            {
                return _LoginUserName;
            }
            set
            {
                _LoginUserName = value;
                OnPropertyChanged("LoginUserName");
            }
        }
        double  _ProgressValue;
        public double ProgressValue
        {
            get
            {
                // The setter stores a percent and the getter returns a fraction, so after the
                // callback sets 25, bindings read 0.25.
                return _ProgressValue/100;
            }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }
        
        int _TimeValue;
        public int TimeValue
        {
            get
            {
                return _TimeValue;
            }
            set
            {
                _TimeValue = value;
                OnPropertyChanged("TimeValue");
            }
        }
        
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
                OnPropertyChanged("Password");
            }
        }
        public bool IsLoading
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                
                // Each assignment calls CDialog again, passing the wait message for true and null
                // for false, even if the value is unchanged.
                _IsLoading = value;
                if (_IsLoading)
                {
                    CDialog.ManualLoading("لطفا صبر کنید");
                }
                else
                {
                    CDialog.ManualLoading(null);
                }
                OnPropertyChanged("IsLoading");
            }
        }


       

        public async Task DoProcessingReportProgress()
        {
        // Progress<int> posts reports to the synchronization context captured here, so when this
        // is created on the UI thread, the callback updates bound properties there rather than on
        // the worker.
        var progress = new Progress<int>(percent =>
            {
                ProgressValue = percent;
                TimeValue = percent*_AllProgressValue/100;
            });
        using (var cts = new System.Threading.CancellationTokenSource())
        {
            try
            {
                // Cancellation, including TaskCanceledException from Task.Delay, ends the run
                // quietly, and the token source is disposed when the run finishes.
                await doProcessing(progress, cts.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        }


        async static Task doProcessing(IProgress<int> progress, 
                                     System.Threading.CancellationToken ct)
        {
            await System.Threading.Tasks.Task.Run(async () =>
            {

                // Reports 0 through 99, so the last report leaves ProgressValue at 0.99 and
                // TimeValue at 495.
                for (int i = 0; i != 100; ++i)
                {
                    await Task.Delay(_AllProgressValue * 10, ct); // async work
                    if (progress != null)
                        progress.Report(i);
                    ct.ThrowIfCancellationRequested();
                }
            }, ct);
        }
        public void DoStart()
        {
           
            DoProcessingReportProgress();
        }
     }
}
