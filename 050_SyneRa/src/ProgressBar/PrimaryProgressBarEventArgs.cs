/*
 * Carries one progress snapshot: total steps, current step, the action under way and optional
 * string arguments, all fixed at construction. The secondary variant adds nothing and differs only
 * in type.
 */
namespace SyneRa.ProgressBar
{
    public class PrimaryProgressBarEventArgs
    {
        public PrimaryProgressBarEventArgs(int maxItem, int currentIndex, ETaskActions currentAction, params string[] arguments)
        {
            TotalSteps = maxItem;
            CurrentStep = currentIndex;
            CurrentAction = currentAction;
            // Called with no trailing arguments, params passes an empty array here rather than
            // null.
            Arguments = arguments;
        }

        public int TotalSteps { get; private set; }

        public int CurrentStep { get; private set; }

        public ETaskActions CurrentAction { get; private set; }

        public string[] Arguments { get; private set; }
    }


    public class SecondaryProgressBarEventArgs : PrimaryProgressBarEventArgs
    {
        public SecondaryProgressBarEventArgs(int maxItem, int currentIndex, ETaskActions currentAction, params string[] arguments)
            : base(maxItem, currentIndex, currentAction, arguments)
        {}
    }
}
