/*
 * Passes table data on to whoever subscribed to UpdateMultiTable. With no subscriber, the
 * notification is dropped.
 */
namespace VelbeTo.Views.Lobby
{
    public delegate void NotifyChildDelegate(dynamic tableData);

    public class ObjInvokeGameTable
    {
        public event NotifyChildDelegate UpdateMultiTable;

        public void NotifyMultiGameTableControl(dynamic tableData)
        {
            if (UpdateMultiTable != null)
            {
                this.UpdateMultiTable?.Invoke(tableData);
            }
        }
    }
}
