namespace Solderel.Android
{
    /// <summary>
    /// What a script run in the drawing tool's page answers to, so JavascriptResult knows where
    /// the answer goes.
    /// </summary>
    public enum DrawingAction
    {
        GetDrawingData,
        SaveSnapShotData,
        ReplaceMediaWithUrl,
    }
}
