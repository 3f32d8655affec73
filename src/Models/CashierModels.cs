using System;
using System.Collections.Generic;

namespace VelbeTo.Models
{
    /// <summary>The player's pending withdrawal requests, as the server sends them.</summary>
    public class PlayerPendingTransactions
    {
        public List<PendingTransList> ObjPendingTransactions { get; set; } = new List<PendingTransList>();
    }

    public class PendingTransList
    {
        public int RequestId { get; set; }
        public string TransId { get; set; }
        public DateTime WithdrawDate { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
    }

    public class CancelPendingRequestFilter
    {
        public int SkinId { get; set; }
        public int RequestId { get; set; }
        public string TransactionId { get; set; }
        public string NickName { get; set; }
        public string IPAddress { get; set; }
    }

    /// <summary>The server's breakdown of a withdrawal of WithdrawAmount; ActualWithdraw is what would be paid.</summary>
    public class WithdrawConditionsData
    {
        public double WithdrawAmount { get; set; }
        public double ActualWithdraw { get; set; }
        public double WagerCharge { get; set; }
        public double AccumWagere { get; set; }
        public double ExpectedVIPPoint { get; set; }
        public double AccumVIP { get; set; }
        public double TDSAmount { get; set; }
        public double TotalWithdrawal { get; set; }
        public double TotalDeposit { get; set; }
    }

    /// <summary>One row of the player's transaction history.</summary>
    public class PlayerTransaction
    {
        public string TYPE { get; set; }
        public double Amount { get; set; }
        public DateTime DATE { get; set; }
        public string REFERENCE { get; set; }
    }

    /// <summary>The server's answer to a cashier request: whether it was done, and what to tell the player.</summary>
    public class CashierReply
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }
}
