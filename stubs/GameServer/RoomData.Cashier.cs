// Stands in for the VelbeTo game server: the cashier's part of the room (banks, the players' saved
// bank accounts, transactions, pending withdrawals, wagers, deposit orders and KYC uploads).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class RoomData
    {
        public List<Bank> Banks { get; set; } = new List<Bank>();

        public List<SavedBank> SavedBanks { get; set; } = new List<SavedBank>();

        public List<CashierTransaction> CashierTransactions { get; set; } = new List<CashierTransaction>();

        public List<PendingWithdrawal> PendingWithdrawals { get; set; } = new List<PendingWithdrawal>();

        public int LastWithdrawRequestId { get; set; }

        /// <summary>What each player has wagered in all; a withdrawal before the deposits are wagered is charged.</summary>
        public List<PlayerWager> Wagers { get; set; } = new List<PlayerWager>();

        public List<DepositOrder> DepositOrders { get; set; } = new List<DepositOrder>();

        public List<KYCUpload> KYCUploads { get; set; } = new List<KYCUpload>();
    }

    public class Bank
    {
        public string BankID { get; set; }
        public string MyBankName { get; set; }
    }

    public class SavedBank
    {
        public string UserEmail { get; set; }
        public string BankID { get; set; }
        public string AccountNumber { get; set; }
        public string IFSC { get; set; }
    }

    public class CashierTransaction
    {
        public string UserEmail { get; set; }
        /// <summary>"Deposit" or "Withdraw" (these two count in a withdrawal's breakdown), or another kind.</summary>
        public string TYPE { get; set; }
        public double Amount { get; set; }
        public DateTime DATE { get; set; }
        public string REFERENCE { get; set; }
    }

    public class PendingWithdrawal
    {
        public int RequestId { get; set; }
        public string TransId { get; set; }
        public string UserEmail { get; set; }
        public DateTime WithdrawDate { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
        public string BankID { get; set; }
        public string AccountNumber { get; set; }
        public string IFSC { get; set; }
    }

    public class PlayerWager
    {
        public string UserEmail { get; set; }
        public double AccumWager { get; set; }
    }

    /// <summary>A deposit the player started; it is paid on the payment gateway, so the stand-in never credits it.</summary>
    public class DepositOrder
    {
        public int OrderId { get; set; }
        public string UserEmail { get; set; }
        public string BankID { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
    }

    /// <summary>The KYC details with both document photos (base64).</summary>
    public class KYCUpload
    {
        public string UserEmail { get; set; }
        public string PANCardNumber { get; set; }
        public string AdharCardNumber { get; set; }
        public string PlayerFirstName { get; set; }
        public string PlayerLastName { get; set; }
        public string PANCardImage { get; set; }
        public string AdharCardImage { get; set; }
    }
}
