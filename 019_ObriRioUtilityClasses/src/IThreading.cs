using System;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Marshals a call onto the thread that owns the user interface. A form implements it through
    /// its Control members; view models and log handlers check InvokeRequired and call Invoke.
    /// </summary>
    public interface IThreading
    {
        bool InvokeRequired { get; }

        object Invoke(Delegate method);

        object Invoke(Delegate method, params object[] args);
    }
}
