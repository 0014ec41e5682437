/*
 * Downloads a queue of URL and file-path pairs one after another with a single WebClient, showing
 * a LoadingForm with a progress bar and a cancel button. Callers queue files with
 * addFileForDownload, set CaptionText and CancelButtonText, then call downloadFiles, which shows
 * the form and starts the first transfer. Each successful completion event starts the next item
 * through the shared currentItemIndex. The form is closed and a code is passed to the
 * constructor's delegate when the last item finishes (0), a transfer fails (1) or the user cancels
 * (2).
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.ComponentModel;
using System.Collections.Generic;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Holds one queued download: the source URL and the local file path the WebClient writes to.
    /// </summary>
    class DownloadProperties
    {
        string downloadUrl;
        string saveFilepath;

        public string DownloadUrl
        {
            get { return this.downloadUrl; }
            set { this.downloadUrl = value; }
        }
        public string SaveFilepath
        {
            get { return this.saveFilepath; }
            set { this.saveFilepath = value; }
        }

        public DownloadProperties(string downloadUrl, string saveFilepath)
        {
            DownloadUrl = downloadUrl;
            SaveFilepath = saveFilepath;
        }
    }

    public class DownloadController
    {
        /// <summary>
        /// The codes handed to EventFilesDownloaded.
        /// </summary>
        public enum DOWNLOADSTATES { Completed = 0, Failed = 1, Cancelled = 2 }

        public string CaptionText
        {
            get { return captionText; }
            set { captionText = value; }
        }
        private string captionText;
        
        public string CancelButtonText
        {
            get { return cancelButtonText; }
            set { cancelButtonText = value; }
        }
        private string cancelButtonText;
        
        private WebClient webClient;
        private LoadingForm loadingForm;

        /// <summary>
        /// Queue in the order files were added; currentItemIndex points at the item in progress and
        /// is only ever incremented, never reset.
        /// </summary>
        private List<DownloadProperties> dowloadProperties;
        private int currentItemIndex;
        
        private EventFilesDownloaded eventFilesDownloaded;
        
        public DownloadController(EventFilesDownloaded eventComplete)
        {
            eventFilesDownloaded = new EventFilesDownloaded(eventComplete);
            
            dowloadProperties = new List<DownloadProperties>();
            webClient = new WebClient();
            // Sends an Accept-Language header of fi with every request made by this WebClient.
            webClient.Headers.Add("Accept-Language:fi");
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(downloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(downloadProgressChanged);
        }

        /// <summary>
        /// The finalizer is the only place the WebClient is disposed.
        /// </summary>
        ~DownloadController()
        {
            webClient.Dispose();
        }

        public void addFileForDownload(string downloadUrl, string saveFilepath)
        {
            DownloadProperties properties = new DownloadProperties(downloadUrl, saveFilepath);
            dowloadProperties.Add(properties);
        }

        public void downloadFiles()
        {
            loadingForm = new LoadingForm();
            loadingForm.setCancelEventhandler(onCancelDownload);
            loadingForm.setProgressBarValue(0);
            loadingForm.setCancelButtonText(this.CancelButtonText);
            loadingForm.setCaption(this.CaptionText);
            loadingForm.Show();
            // With an empty queue the form is shown but no transfer starts, so no completion event
            // arrives to close it or to call the delegate.
            if (dowloadProperties.Count > 0)
            {
                DownloadProperties properties = dowloadProperties[currentItemIndex];
                Uri downloadUri = new Uri(properties.DownloadUrl);
                webClient.DownloadFileAsync(downloadUri, properties.SaveFilepath);
            }
        }

        private void downloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                currentItemIndex++;
                if (currentItemIndex < dowloadProperties.Count)
                {
                    // DownloadProgressChanged reports percentages per file, so the bar restarts at
                    // zero for each item.
                    loadingForm.setProgressBarValue(0);
                    DownloadProperties nextProperties = dowloadProperties[currentItemIndex];
                    Uri downloadUri = new Uri(nextProperties.DownloadUrl);
                    webClient.DownloadFileAsync(downloadUri, nextProperties.SaveFilepath);
                }
                else
                {
                    loadingForm.Close();
                    // 0 is the Completed value of DOWNLOADSTATES; it is sent only after the last
                    // queued item has finished.
                    if (eventFilesDownloaded != null)
                        eventFilesDownloaded(0);
                }
            }
            else
            {
                ErrorHandler.Trace(e.Error);
                loadingForm.Close();
                // A transfer stopped by onCancelDownload has already reported 2, and the Cancelled
                // check keeps it from also reporting the Failed code 1.
                if (eventFilesDownloaded != null && !e.Cancelled)
                    eventFilesDownloaded(1);
            }
        }

        private void onCancelDownload()
        {
            // CancelAsync is called only while a transfer is running; the form is closed and 2
            // reported right away, without waiting for the completion event.
            if (webClient != null && webClient.IsBusy == true)
            {
                webClient.CancelAsync();
            }
            loadingForm.Close();
            if (eventFilesDownloaded != null)
                eventFilesDownloaded(2);
        }

        private void downloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            loadingForm.setProgressBarValue(e.ProgressPercentage);
        }
    }
}
