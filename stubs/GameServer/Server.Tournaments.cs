// Stands in for the VelbeTo game server: a tournament's change (an entry, a new level) is told to
// every signed-in connection as TOURNEYUPDATE\t{tourId}; the room's side raises the levels.
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>A running tournament goes on to its next blind level.</summary>
        public void NextLevel(int tourId)
        {
            lock (Lock)
            {
                Tournament tour = Room.Tournaments.FirstOrDefault(t => t.TourID == tourId);
                if (tour == null || tour.Status != "Running" || tour.CurrentLevel >= tour.BlindLevels.Count)
                {
                    return;
                }
                tour.CurrentLevel++;
                TourneyChanged(tourId);
            }
        }

        /// <summary>Call under Lock.</summary>
        internal void TourneyChanged(int tourId)
        {
            foreach (Session session in sessions.Where(s => s.Player != null))
            {
                session.Send("TOURNEYUPDATE\t" + tourId);
            }
        }
    }
}
