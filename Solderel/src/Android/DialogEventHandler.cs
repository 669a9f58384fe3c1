namespace Solderel.Android
{
    /// <summary>
    /// Hands a dialog's confirmed input (DialogEventArgs) to its caller, as PhoneNumberDialog's
    /// Dismissed does.
    /// </summary>
    public delegate void DialogEventHandler(object sender, DialogEventArgs args);
}
