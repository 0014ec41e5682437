/*
 * Keeps pending LiveEvent objects in first-in, first-out order. AddNewEvent appends at the end,
 * GetEventForSending removes and returns the oldest one (or null when nothing is waiting), and
 * Clear drops every pending event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.LiveManager {
    internal class EventCollectionHandler {
        List<LiveEvent> events;

        public EventCollectionHandler() {
            events = new List<LiveEvent>();
        }

        // Manage events
        public void AddNewEvent(LiveEvent newEvent) {
            events.Add(newEvent);
        }

        public LiveEvent GetEventForSending() {
            if (events == null || events.Count < 1) {
                return null;
            }
            else {
                LiveEvent retVal = events[0];
                events.RemoveAt(0);
                return retVal;
            }
        }

        public void Clear() {
            events.Clear();
        }

    }
}
