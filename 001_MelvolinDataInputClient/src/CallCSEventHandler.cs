/*
 * Delegate type for handlers that receive a sender and CallCSEventArgs.
 */
namespace Melvolin.DataInput.Client
{
    public delegate void CallCSEventHandler(object Sender, CallCSEventArgs e);
}
