/*
 * Connects .NET handlers for the GetNextBadge and GetNextBadgeNo events to a COM object's
 * connection point. The constructor keeps the object as a connection point container. The first
 * add call then looks up the connection point and creates the sink list. Each add registers a new
 * sink helper that carries one delegate and its advise cookie. Each remove unregisters the first
 * matching helper, and releases the connection point once the list is empty. Add and remove both
 * lock on this instance, so lazy setup and changes to the list never interleave.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace PelleNia
{
  internal sealed partial class __EptReading_EventProvider : __EptReading_Event, IDisposable 
  {
    /// <summary>
    /// Called only while the lock is held and m_ConnectionPoint is null, so after the last handler
    /// is removed the next add builds a fresh connection point and list.
    /// </summary>
    void Init()
    {
	  IConnectionPoint pCP = null;
      Guid gPCP = new Guid( 0xDF7DE3E7, 0xB875, 0x4AB9, 0xB8, 0x88, 0x98, 0xF6, 0x40, 0x7B, 0xA6, 0xB5 );
      m_ConnectionPointContainer.FindConnectionPoint( ref gPCP, out pCP );
      m_ConnectionPoint = (IConnectionPoint)pCP;
	  m_aEventSinkHelpers = new System.Collections.ArrayList();
    }

    public void add_GetNextBadge( __EptReading_GetNextBadgeEventHandler value )
    {

      Monitor.Enter( this );

      try 
      {
        if( m_ConnectionPoint == null )
        {
          Init();
        }
        __EptReading_SinkHelper pSink = new __EptReading_SinkHelper();
        int cookie = 0;
        // Advise makes the COM source call this sink, and the cookie it returns is the only handle
        // Unadvise accepts later; if Advise throws, the sink is never added to the list.
        m_ConnectionPoint.Advise( pSink, out cookie );
        pSink.m_dwCookie = cookie;
        pSink.m_GetNextBadgeDelegate = value;
        m_aEventSinkHelpers.Add( pSink );
      }
      finally
      {
        Monitor.Exit( this );
      }
    }

    public void remove_GetNextBadge( __EptReading_GetNextBadgeEventHandler value )
    {

      Monitor.Enter( this );

      try
      {

        if( m_aEventSinkHelpers != null )
        {

          int nCount = m_aEventSinkHelpers.Count;
          // nCount is taken before RemoveAt, and the loop breaks right after removing, so the
          // shrinking list is never read past its end. For example, with two handlers added,
          // removing one gives nCount 2 and keeps the connection open.
          for( int n = 0; n < nCount; n++ )
          {
            __EptReading_SinkHelper pHelper = (__EptReading_SinkHelper)m_aEventSinkHelpers[n];
            // Helpers made for GetNextBadgeNo leave this delegate null and are skipped here, so
            // each remove method only touches its own event's sinks.
            if( pHelper.m_GetNextBadgeDelegate != null )
            {
              if( pHelper.m_GetNextBadgeDelegate.Equals( value ) == true )
              {
                m_aEventSinkHelpers.RemoveAt( n );
                m_ConnectionPoint.Unadvise( pHelper.m_dwCookie );
                // did we remove the last helper?
                if( nCount == 1 )
                {
                  Marshal.ReleaseComObject( m_ConnectionPoint );  
                  m_ConnectionPoint = null;
                  m_aEventSinkHelpers = null;
                }
                break;
              }
            }
          }
        } 
      } 
      finally 
      {
        Monitor.Exit( this );
      }
    }

    public void add_GetNextBadgeNo( __EptReading_GetNextBadgeNoEventHandler value )
    {

      Monitor.Enter( this );

      try 
      {
        if( m_ConnectionPoint == null )
        {
          Init();
        }
        __EptReading_SinkHelper pSink = new __EptReading_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise( pSink, out cookie );
        pSink.m_dwCookie = cookie;
        pSink.m_GetNextBadgeNoDelegate = value;
        m_aEventSinkHelpers.Add( pSink );
      }
      finally
      {
        Monitor.Exit( this );
      }
    }
    public void remove_GetNextBadgeNo( __EptReading_GetNextBadgeNoEventHandler value )
    {

      Monitor.Enter( this );

      try
      {

        if( m_aEventSinkHelpers != null )
        {

          int nCount = m_aEventSinkHelpers.Count;
          for( int n = 0; n < nCount; n++ )
          {
            __EptReading_SinkHelper pHelper = (__EptReading_SinkHelper)m_aEventSinkHelpers[n];
            // Delegate Equals matches on target and method, so if the same handler is added twice,
            // one remove call unregisters only one of its two sinks.
            if( pHelper.m_GetNextBadgeNoDelegate != null )
            {
              if( pHelper.m_GetNextBadgeNoDelegate.Equals( value ) == true )
              {
                m_aEventSinkHelpers.RemoveAt( n );
                m_ConnectionPoint.Unadvise( pHelper.m_dwCookie );
                // did we remove the last helper?
                if( nCount == 1 )
                {
                  Marshal.ReleaseComObject( m_ConnectionPoint );  
                  m_ConnectionPoint = null;
                  m_aEventSinkHelpers = null;
                }
                break;
              }
            }
          }
        } 
      } 
      finally 
      {
        Monitor.Exit( this );
      }
    }

	private IConnectionPointContainer m_ConnectionPointContainer;

    private System.Collections.ArrayList m_aEventSinkHelpers;

	private IConnectionPoint m_ConnectionPoint;

	public __EptReading_EventProvider( object pObject )
	{
	  // The cast throws InvalidCastException at construction if pObject does not implement
	  // IConnectionPointContainer.
	  m_ConnectionPointContainer = (IConnectionPointContainer)pObject;
	}
    public void Dispose() 
    {
      // Runs Finalize on this instance through reflection, then SuppressFinalize stops the garbage
      // collector from running it again.
      typeof( object ).GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( this, null );
      System.GC.SuppressFinalize( this );
    }

  }
}
