/*
 * Callbacks through which live service operations report their outcome: the version check answer,
 * competition data received, requests and events sent, file progress steps and communication
 * errors.
 */
using System;
using ObriRioLive.Web.LiveManagerClasses;

namespace ObriRio.LiveManager
{
    public interface ILiveObserver {
        void IsValidVersionForLive(bool valid);
        void LiveConnectionTimedOut();
        void NoDataForGivenLiveId(int liveId);
        void LiveCompetitionReceived(LiveManagerCompetitionData data);
        void LiveServiceRequestSent();
        void LiveServiceCommunicationError(string error, Exception ex);
        void LiveFileSendProgressStep(int totalSteps);
        void LiveEventSent();
        void LiveSendingStatusChanged(string statusInHtml);
    }
}
