/*
 * Declares a delegate type taking no arguments and returning nothing.
 */
namespace VelbeTo.Views.CommanPages
{
    public delegate void PopupCloseEvent();
}
