using System;

namespace VelbeTo.Models
{
    /// <summary>One career session of the player, as the server's career report gives it.</summary>
    public class CareerReport
    {
        public DateTime StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }
}
