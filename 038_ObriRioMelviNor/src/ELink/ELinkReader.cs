/*
 * Polls the ELink web service on a background task until cancelled. Each round requests readings
 * since a time marker, parses them and hands every card to the callback with today's date. It then
 * moves the marker to the newest recorded time, so the next request asks only for later results. A
 * failed request leaves the marker unchanged, and any error other than cancellation is logged and
 * ends polling.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ObriRio.UtilityClasses;
using System.Reflection;
using System.Linq;

namespace ObriRio.MelviNor.ELink {
    public static class ELinkReader {
        /// <summary>
        /// One shared client serves every request of the polling loop.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public static Task Start(string elinkSerialNumber, string elinkUrl, int pollingInterval, CancellationToken cancel, ILogProvider log, Action<int, DateTime> cardReadCallback) {
            return Task.Run(async () => {
                try {
                    // The first request starts from the current time in Oslo, so readings recorded
                    // before start-up are not fetched.
                    var readTime = ELinkTimeConverter.NowInNorway();

                    while (true) {
                        // The configured URL is a format string: {0} receives the serial number
                        // and {1} the marker.
                        var emitData = await ReadEmitData(string.Format(elinkUrl, elinkSerialNumber, readTime), cancel, log);
                        if (emitData.Item1) {
                            var result = await SendEmitData(emitData.Item2, cancel, cardReadCallback, log);
                            // Only rounds that return at least one card move the marker; an empty
                            // round keeps it.
                            if (result.Item1 > 0) readTime = ELinkTimeConverter.Format(result.Item2.Value);
                        }
                        // Passing the token lets cancellation cut the wait short, which ends in
                        // the catch below.
                        await Task.Delay(pollingInterval, cancel);
                    }
                } catch (TaskCanceledException) {
                    return;
                } catch (OperationCanceledException) {
                    return;
                } catch (Exception ex) {
                    log.Log(System.Reflection.MethodBase.GetCurrentMethod(), ex);
                } finally {
                    client.Dispose();
                }
            }, cancel);
        }

        /// <summary>
        /// Returns true with the body for a success status, and false with an empty string
        /// otherwise; network errors are thrown to the loop.
        /// </summary>
        private static async Task<Tuple<bool, string>> ReadEmitData(string url, CancellationToken cancel, ILogProvider log) {
            string resultData = string.Empty;
            var success = false;
            log.FireLog("reading: " + url);
            HttpResponseMessage response = await client.GetAsync(url, cancel);
            if (response.IsSuccessStatusCode) {
                success = true;
                resultData = await response.Content.ReadAsStringAsync();
            } else {
                log.FireLog(string.Format("could not read data from {0}. Error {1}", url, response.StatusCode));
            }
            return Tuple.Create(success, resultData);
        }

        private static async Task<Tuple<int, DateTime?>> SendEmitData(string emitData, CancellationToken cancel, Action<int, DateTime> cardReadCallback, ILogProvider log) {
            var readCards = ELinkDataParser.Parse(emitData, log).ToList();
            log.FireLog(string.Format("Got {0} results", readCards.Count));
            // All cards in a batch get today's local date, combined with each card's time of day.
            var now = DateTime.Now;
            foreach (var card in readCards) {
                cancel.ThrowIfCancellationRequested();
                // Leaves a short gap between callbacks and checks for cancellation between cards.
                await Task.Delay(10, cancel);
                cardReadCallback(card.Card, new DateTime(now.Year, now.Month, now.Day, card.CardReadTime.Hours, card.CardReadTime.Minutes, card.CardReadTime.Seconds, card.CardReadTime.Milliseconds));
            }

            DateTime? latestReadTime = null;
            if (readCards.Count > 0) {
                // The newest ResultRecordedTime, not the last one in list order, becomes the next
                // marker.
                latestReadTime = readCards.OrderByDescending(c => c.ResultRecordedTime).First().ResultRecordedTime;
            }
            return Tuple.Create(readCards.Count, latestReadTime);
        }
    }
}
