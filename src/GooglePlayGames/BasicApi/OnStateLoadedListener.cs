namespace GooglePlayGames.BasicApi
{
    /// <summary>Interface for handling callbacks about loading and saving states.</summary>
    public interface OnStateLoadedListener
    {
        /// <summary>Called when a state has been loaded.</summary>
        /// <param name='success'>
        /// Whether the load was successful or not.
        /// </param>
        /// <param name='slot'>
        /// Which slot the load was for.
        /// </param>
        /// <param name='data'>
        /// The state data.
        /// </param>
        void OnStateLoaded(bool success, int slot, byte[] data);

        /// <summary>What to do when there's a conflict.</summary>
        /// <returns>
        /// The bytes that represent the final state.
        /// </returns>
        /// <param name='slot'>
        /// The slot in conflict.
        /// </param>
        /// <param name='localData'>
        /// Local state.
        /// </param>
        /// <param name='serverData'>
        /// Server state.
        /// </param>
        byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);

        /// <summary>
        /// Called when a state has been saved.
        /// </summary>
        /// <param name='success'>
        /// Whether it succeeded or not
        /// </param>
        /// <param name='slot'>
        /// Which slot it was saved to.
        /// </param>
        void OnStateSaved(bool success, int slot);
    }
}
