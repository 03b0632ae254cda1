namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    // <summary>The callback to invoke when an invitation arrives.</summary>
    // <param name="invitation">Invitation.</param>
    // <param name="shouldAutoAccept">A value of {@code false} indicates
    // that the user should be able to accept or decline the invitation at their
    // own discretion.  A value of {@code true} indicates that the invitation
    // should be accepted on their behalf.
    public delegate void InvitationReceivedDelegate(
        Invitation invitation,
        bool shouldAutoAccept);
}
