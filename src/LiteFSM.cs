namespace MT
{
    /// <summary>
    /// Small state machine driven by name: set NextState, and the next Update switches to it.
    /// </summary>
    public class LiteFSM
    {
        /// <summary>
        /// Name of the state to switch to; null until one is set.
        /// </summary>
        public string NextState { get; set; }

        private LiteFSMState mCurrentState = null;

        /// <summary>
        /// Switches to NextState when it differs from the current state, then runs the current
        /// state for deltaTime. A switch starts the new state's time from zero.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (NextState != null && (mCurrentState == null || mCurrentState.Name != NextState))
            {
                mCurrentState = new LiteFSMState(NextState);
            }
            if (mCurrentState != null)
            {
                mCurrentState.Update(deltaTime);
            }
        }
    }
}
