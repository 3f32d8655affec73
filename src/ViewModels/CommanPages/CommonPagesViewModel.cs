namespace VelbeTo.ViewModels.CommanPages
{
    /// <summary>Binding context of the common web pages; they bind only static sources.</summary>
    public class CommonPagesViewModel
    {
    }
}
