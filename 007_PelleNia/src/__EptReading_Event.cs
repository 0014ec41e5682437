// Event interface, coclass interface and event wiring of the card reader interop types, written from their callers.
using System;
using System.Runtime.InteropServices;

namespace PelleNia
{
  /// <summary>
  /// Managed view of the __EptReading source interface: adding a handler goes through
  /// __EptReading_EventProvider, which advises a sink on the component's connection point.
  /// </summary>
  [ComEventInterface(typeof(__EptReading), typeof(__EptReading_EventProvider))]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ComVisible(false)]
  public interface __EptReading_Event
  {
    event __EptReading_GetNextBadgeEventHandler GetNextBadge;
    event __EptReading_GetNextBadgeNoEventHandler GetNextBadgeNo;
  }

  /// <summary>
  /// Coclass interface: the default interface _EptReading together with its events; new EptReading()
  /// creates an EptReadingClass.
  /// </summary>
  [ComImport]
  [Guid("6B6B232B-1A26-48F1-BE4D-34FFAA3A4E1C")]
  [CoClass(typeof(EptReadingClass))]
  public interface EptReading : _EptReading, __EptReading_Event
  {
  }

  internal sealed partial class __EptReading_EventProvider
  {
    event __EptReading_GetNextBadgeEventHandler __EptReading_Event.GetNextBadge
    {
      add { add_GetNextBadge( value ); }
      remove { remove_GetNextBadge( value ); }
    }

    event __EptReading_GetNextBadgeNoEventHandler __EptReading_Event.GetNextBadgeNo
    {
      add { add_GetNextBadgeNo( value ); }
      remove { remove_GetNextBadgeNo( value ); }
    }
  }
}
