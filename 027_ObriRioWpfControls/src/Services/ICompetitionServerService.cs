/*
 * Starts and stops the competition server for the competition server view.
 */
using System;

namespace ObriRio.WpfControls.Services
{
    public interface ICompetitionServerService
    {
        void StartCompetition(int communicationPort, bool startLiveService, Action<bool> finishedCallback);
        void StopCompetition(Action finishedCallback);
    }
}
