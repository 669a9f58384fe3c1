namespace Solderel.Core
{
    /// <summary>
    /// Everyone is 0 and the rest follow in sequence, so a stored or transmitted integer maps to a
    /// role only by position. Add new roles after Administrators.
    /// </summary>
    public enum RecipientType // very important make sure the order does not change
    {
        Everyone = 0,
        Parents,
        Students,
        Teachers,
        SchoolAdmin,
        PTAAdmin,
        RoomParent,
        ClassAdmin,
        TroopLeader,
        Coaches,
        Members,
        Administrators
    }
}
