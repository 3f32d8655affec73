/*
 * Wraps the cashier's server calls for the signed-in player and holds the values of the KYC form.
 * Every request goes through WebServiceCall.GetDataFromAPI with an anonymous object that carries
 * the player's UserEmail under the name NickName. Most replies are JSON that Call deserializes
 * into the model the caller expects. The KYC properties raise PropertyChanged so form entries can
 * bind two-way, and UploadKYCDocument reads them when it sends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VelbeTo.LanguageHelpers;
using VelbeTo.Models;
using VelbeTo.WebCall;

namespace VelbeTo.ViewModels.Cashier
{
    /// <summary>
    /// The cashier's calls to the game server for the signed-in player (banks, transactions,
    /// withdrawals, deposits) and the KYC form's values.
    /// </summary>
    public class CashierViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing here fills it; whoever loads the saved banks assigns it, and assigning it raises
        /// no change notification.
        /// </summary>
        public ObservableCollection<AllBanks> WithdrawSavedBankList { get; set; }

        public CashierViewModel()
        {
            // Resolves the localized KYC note once, at construction; it is not resolved again
            // later.
            KYCNote = (string)new TranslateExtension { Text = "lblKYCNote" }.ProvideValue(null);
        }

        bool isShowLoadrPage;
        public bool IsShowLoadrPage
        {
            get => isShowLoadrPage;
            set { isShowLoadrPage = value; OnPropertyChanged(); }
        }

        string panCardNumber;
        public string PANCardNumber
        {
            get => panCardNumber;
            set { panCardNumber = value; OnPropertyChanged(); }
        }

        string adharCardNumber;
        public string AdharCardNumber
        {
            get => adharCardNumber;
            set { adharCardNumber = value; OnPropertyChanged(); }
        }

        string playerFirstName;
        public string PlayerFirstName
        {
            get => playerFirstName;
            set { playerFirstName = value; OnPropertyChanged(); }
        }

        string playerLastName;
        public string PlayerLastName
        {
            get => playerLastName;
            set { playerLastName = value; OnPropertyChanged(); }
        }

        public string KYCNote { get; set; }

        /// <summary>The files of the PAN card and Aadhar card photos; null until chosen.</summary>
        public string PANCardImagePath { get; set; }
        public string AdharCardImagePath { get; set; }

        /// <summary>
        /// Read at each call, so every request carries the UserEmail the signed-in player has at
        /// that moment.
        /// </summary>
        static string NickName => App.objMainUserViewModel.UserEmail;

        /// <summary>An amount the player typed: a number above zero.</summary>
        public static bool TryGetAmount(string text, out double amount)
        {
            // Parses with the invariant culture and NumberStyles.Number, which allows a sign,
            // thousands separators and a decimal point: "1,250.50" gives 1250.5 and true, while
            // "0" or "-5" parse but give false.
            return double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) && amount > 0;
        }

        /// <summary>
        /// Awaits the raw JSON reply and deserializes it into T; errors from the call or the JSON
        /// are not caught and reach the caller's await.
        /// </summary>
        static async Task<T> Call<T>(string method, object filter)
        {
            return JsonConvert.DeserializeObject<T>(await WebServiceCall.GetDataFromAPI(method, filter));
        }

        /// <summary>The raw reply: the JSON of "accountNumber|IFSC" for the saved bank, or of "" when none is kept.</summary>
        public Task<string> GetPlayerWithdrawAccountDetials(string bankId)
        {
            // Skips Call and returns the reply text as it came, so the caller unwraps the JSON
            // string itself.
            return WebServiceCall.GetDataFromAPI("GetPlayerWithdrawAccountDetials", new { NickName, BankID = bankId });
        }

        public Task<List<PlayerTransaction>> GetPlayerTransactions()
        {
            return Call<List<PlayerTransaction>>("GetPlayerTransactions", new { NickName });
        }

        /// <summary>Every bank the cashier works with.</summary>
        public Task<List<AllBanks>> GetBankList()
        {
            return Call<List<AllBanks>>("GetBankList", new { NickName });
        }

        /// <summary>The banks the player saved for withdrawals, with their place in the list as Index.</summary>
        public Task<List<AllBanks>> GetPlayerWithdrawBanks()
        {
            return Call<List<AllBanks>>("GetPlayerWithdrawBanks", new { NickName });
        }

        public Task<CashierReply> AddPlayerBank(string bankId, string accountNumber, string ifsc)
        {
            return Call<CashierReply>("AddPlayerBank", new { NickName, BankID = bankId, AccountNumber = accountNumber, IFSC = ifsc });
        }

        public Task<WithdrawConditionsData> GetWithdrawConditions(double amount)
        {
            return Call<WithdrawConditionsData>("GetWithdrawConditions", new { NickName, Amount = amount });
        }

        public Task<CashierReply> SendWithdrawRequest(double amount, string bankId, string accountNumber, string ifsc)
        {
            return Call<CashierReply>("WithdrawRequest", new { NickName, Amount = amount, BankID = bankId, AccountNumber = accountNumber, IFSC = ifsc });
        }

        public Task<PlayerPendingTransactions> GetPlayerPendingTransactions()
        {
            return Call<PlayerPendingTransactions>("GetPlayerPendingTransactions", new { NickName });
        }

        /// <summary>Opens a deposit order; gives the payment gateway's page where it is paid.</summary>
        public Task<string> GetDepositPaymentURL(string bankId, double amount)
        {
            // The reply is a JSON string, so Call<string> strips its quotes to give the bare page
            // address.
            return Call<string>("DepositRequest", new { NickName, BankID = bankId, Amount = amount });
        }

        /// <summary>Sends the KYC details with both document photos.</summary>
        public async Task<CashierReply> UploadKYCDocument()
        {
            // Each image is read from disk and sent as Base64 inside the request; a null path
            // sends null for that image, while a missing or unreadable file throws before anything
            // is sent.
            return await Call<CashierReply>("UploadKYCDocument", new
            {
                NickName,
                PANCardNumber,
                AdharCardNumber,
                PlayerFirstName,
                PlayerLastName,
                PANCardImage = PANCardImagePath == null ? null : Convert.ToBase64String(await File.ReadAllBytesAsync(PANCardImagePath)),
                AdharCardImage = AdharCardImagePath == null ? null : Convert.ToBase64String(await File.ReadAllBytesAsync(AdharCardImagePath))
            });
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>A row of a bank list; the two radio images show which row is chosen.</summary>
        public class AllBanks : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// New rows start with the first image fully opaque and the second at 0.
            /// </summary>
            double imageOpacity1 = 1;
            public double ImageOpacity1
            {
                get => imageOpacity1;
                set { imageOpacity1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity1))); }
            }

            double imageOpacity2;
            public double ImageOpacity2
            {
                get => imageOpacity2;
                set { imageOpacity2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity2))); }
            }

            public string MyBankName { get; set; }
            public string BankID { get; set; }
            public int Index { get; set; }
        }
    }
}
