namespace MT
{
    /// <summary>
    /// A state of LiteFSM: its name and how long it has been running.
    /// </summary>
    public class LiteFSMState
    {
        public string Name { get; private set; }

        /// <summary>
        /// Seconds since the state was entered, summed from the deltas passed to LiteFSM.Update.
        /// </summary>
        public float StateTime { get; private set; }

        public LiteFSMState(string name)
        {
            Name = name;
            StateTime = 0;
        }

        public void Update(float deltaTime)
        {
            StateTime += deltaTime;
        }
    }
}
