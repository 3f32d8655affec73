// Stands in for the VelbeTo game server: the cashier's HTTP API. Each call names the player by
// e-mail in "NickName". A withdrawal request takes the amount off the balance and stays pending
// until it is paid or cancelled; a deposit is paid on the payment gateway's page, a billing service
// not run here, so no deposit is ever credited.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        private const double WagerChargeRate = 0.05;
        private const double TDSRate = 0.3;

        private static bool SameEmail(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private Player CashierPlayer(JObject body)
        {
            return Room.Players.FirstOrDefault(p => SameEmail(p.UserEmail, (string)body["NickName"]))
                ?? throw new InvalidOperationException("Unknown player: " + body["NickName"]);
        }

        private static object CashierReply(bool isSuccess, string message)
        {
            return new { IsSuccess = isSuccess, Message = message };
        }

        private List<SavedBank> SavedBanksOf(Player player)
        {
            return Room.SavedBanks.Where(s => SameEmail(s.UserEmail, player.UserEmail)).ToList();
        }

        // GetPlayerTransactions {NickName} -> [{TYPE, Amount, DATE, REFERENCE}], newest first
        public object GetPlayerTransactions(JObject body)
        {
            Player player = CashierPlayer(body);
            return Room.CashierTransactions.Where(t => SameEmail(t.UserEmail, player.UserEmail)).OrderByDescending(t => t.DATE)
                .Select(t => new { t.TYPE, t.Amount, t.DATE, t.REFERENCE }).ToList();
        }

        // GetBankList -> [{BankID, MyBankName}]
        public object GetBankList(JObject body)
        {
            return Room.Banks;
        }

        // GetPlayerWithdrawBanks {NickName} -> [{BankID, MyBankName, Index}], the player's saved banks
        public object GetPlayerWithdrawBanks(JObject body)
        {
            return SavedBanksOf(CashierPlayer(body)).Select((s, i) => new
            {
                s.BankID,
                MyBankName = Room.Banks.FirstOrDefault(b => b.BankID == s.BankID)?.MyBankName,
                Index = i
            }).ToList();
        }

        // GetPlayerWithdrawAccountDetials {NickName, BankID} -> "accountNumber|IFSC", or "" when the saved bank has none
        public object GetPlayerWithdrawAccountDetials(JObject body)
        {
            SavedBank saved = SavedBanksOf(CashierPlayer(body)).FirstOrDefault(s => s.BankID == (string)body["BankID"]);
            return saved == null || string.IsNullOrEmpty(saved.AccountNumber) ? "" : saved.AccountNumber + "|" + saved.IFSC;
        }

        // AddPlayerBank {NickName, BankID, AccountNumber, IFSC} -> {IsSuccess, Message}; saves or replaces the player's account at that bank
        public object AddPlayerBank(JObject body)
        {
            Player player = CashierPlayer(body);
            string bankId = (string)body["BankID"];
            if (!Room.Banks.Any(b => b.BankID == bankId) || string.IsNullOrWhiteSpace((string)body["AccountNumber"]))
            {
                return CashierReply(false, "Please select a bank and enter the account number");
            }
            SavedBank saved = SavedBanksOf(player).FirstOrDefault(s => s.BankID == bankId);
            if (saved == null)
            {
                saved = new SavedBank { UserEmail = player.UserEmail, BankID = bankId };
                Room.SavedBanks.Add(saved);
            }
            saved.AccountNumber = (string)body["AccountNumber"];
            saved.IFSC = (string)body["IFSC"];
            return CashierReply(true, "Bank saved.");
        }

        /// <summary>
        /// The breakdown of a withdrawal: a charge while the deposits are not yet wagered, tax on
        /// the winnings it pays out (all withdrawals, pending ones and this one, less all deposits),
        /// and nothing eligible above the balance.
        /// </summary>
        private JObject WithdrawConditions(Player player, double amount)
        {
            List<CashierTransaction> mine = Room.CashierTransactions.Where(t => SameEmail(t.UserEmail, player.UserEmail)).ToList();
            double deposits = mine.Where(t => t.TYPE == "Deposit").Sum(t => t.Amount);
            double withdrawals = mine.Where(t => t.TYPE == "Withdraw").Sum(t => t.Amount)
                + Room.PendingWithdrawals.Where(p => SameEmail(p.UserEmail, player.UserEmail)).Sum(p => p.Amount) + amount;
            double wagered = Room.Wagers.FirstOrDefault(w => SameEmail(w.UserEmail, player.UserEmail))?.AccumWager ?? 0;
            double wagerCharge = wagered < deposits ? Math.Round(amount * WagerChargeRate, 2) : 0;
            double tds = Math.Round(Math.Max(0, Math.Min(withdrawals - deposits, amount)) * TDSRate, 2);
            bool eligible = amount > 0 && amount <= player.PlayerChip;
            return JObject.FromObject(new
            {
                WithdrawAmount = amount,
                ActualWithdraw = eligible ? Math.Max(0, Math.Round(amount - wagerCharge - tds, 2)) : 0,
                WagerCharge = wagerCharge,
                AccumWagere = wagered,
                ExpectedVIPPoint = Math.Round(amount / 100, 2),
                AccumVIP = player.VIPChips,
                TDSAmount = tds,
                TotalWithdrawal = withdrawals,
                TotalDeposit = deposits
            });
        }

        // GetWithdrawConditions {NickName, Amount} -> the breakdown above
        public object GetWithdrawConditions(JObject body)
        {
            return WithdrawConditions(CashierPlayer(body), (double)body["Amount"]);
        }

        // WithdrawRequest {NickName, Amount, BankID, AccountNumber, IFSC} -> {IsSuccess, Message}; the amount leaves the balance and the request is pending
        public object WithdrawRequest(JObject body)
        {
            Player player = CashierPlayer(body);
            double amount = (double)body["Amount"];
            if ((double)WithdrawConditions(player, amount)["ActualWithdraw"] <= 0)
            {
                return CashierReply(false, "Eligible withdraw amount must be greater than zero!!");
            }
            player.PlayerChip -= amount;
            int requestId = ++Room.LastWithdrawRequestId;
            Room.PendingWithdrawals.Add(new PendingWithdrawal
            {
                RequestId = requestId,
                TransId = "WD" + requestId,
                UserEmail = player.UserEmail,
                WithdrawDate = DateTime.UtcNow,
                Amount = amount,
                Status = "Pending",
                BankID = (string)body["BankID"],
                AccountNumber = (string)body["AccountNumber"],
                IFSC = (string)body["IFSC"]
            });
            return CashierReply(true, "Withdrawal request sent.");
        }

        // GetPlayerPendingTransactions {NickName} -> {ObjPendingTransactions: [{RequestId, TransId, WithdrawDate, Amount, Status}]}
        public object GetPlayerPendingTransactions(JObject body)
        {
            Player player = CashierPlayer(body);
            return new
            {
                ObjPendingTransactions = Room.PendingWithdrawals.Where(p => SameEmail(p.UserEmail, player.UserEmail))
                    .Select(p => new { p.RequestId, p.TransId, p.WithdrawDate, p.Amount, p.Status }).ToList()
            };
        }

        // CancelPendingRequest {SkinId, RequestId, TransactionId, NickName, IPAddress} -> {RequestId, Status}, or null when there is no such request;
        // the amount goes back to the balance
        public object CancelPendingRequest(JObject body)
        {
            PendingWithdrawal request = Room.PendingWithdrawals.FirstOrDefault(p => p.RequestId == (int)body["RequestId"]
                && p.TransId == (string)body["TransactionId"] && SameEmail(p.UserEmail, (string)body["NickName"]));
            if (request == null)
            {
                return null;
            }
            Room.PendingWithdrawals.Remove(request);
            CashierPlayer(body).PlayerChip += request.Amount;
            return new { request.RequestId, Status = "Cancelled" };
        }

        // DepositRequest {NickName, BankID, Amount} -> the payment gateway's page for the new order
        public object DepositRequest(JObject body)
        {
            Player player = CashierPlayer(body);
            var order = new DepositOrder
            {
                OrderId = Room.DepositOrders.Count + 1,
                UserEmail = player.UserEmail,
                BankID = (string)body["BankID"],
                Amount = (double)body["Amount"],
                Status = "Awaiting payment"
            };
            Room.DepositOrders.Add(order);
            return "http://127.0.0.1:" + server.HttpPort + "/gateway/pay?order=" + order.OrderId;
        }

        // UploadKYCDocument {NickName, PANCardNumber, AdharCardNumber, PlayerFirstName, PlayerLastName, PANCardImage, AdharCardImage}
        // -> {IsSuccess, Message}; the upload replaces the player's earlier one
        public object UploadKYCDocument(JObject body)
        {
            Player player = CashierPlayer(body);
            var upload = body.ToObject<KYCUpload>();
            upload.UserEmail = player.UserEmail;
            if (new[] { upload.PANCardNumber, upload.AdharCardNumber, upload.PlayerFirstName, upload.PlayerLastName, upload.PANCardImage, upload.AdharCardImage }
                .Any(string.IsNullOrWhiteSpace))
            {
                return CashierReply(false, "Please add both documents and fill in every detail");
            }
            Room.KYCUploads.RemoveAll(k => SameEmail(k.UserEmail, player.UserEmail));
            Room.KYCUploads.Add(upload);
            return CashierReply(true, "KYC documents uploaded.");
        }
    }
}
