namespace AxPelleNia
{
  /// <summary>
  /// Windows Forms host of the EptReading card-reader control: events from the control reach
  /// AxEptReadingEventMulticaster, which raises them here as GetNextBadge and GetNextBadgeNo.
  /// </summary>
  [System.Windows.Forms.AxHost.ClsidAttribute("{1d9836b4-8ba6-11d1-893a-000000000000}")]
  [System.ComponentModel.DefaultEvent("GetNextBadge")]
  public class AxEptReading : System.Windows.Forms.AxHost
  {
      private PelleNia.EptReading ocx;

      private AxEptReadingEventMulticaster eventMulticaster;

      private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

      public AxEptReading() : base("1d9836b4-8ba6-11d1-893a-000000000000")
      {
      }

      public event __EptReading_GetNextBadgeEventHandler GetNextBadge;

      public event __EptReading_GetNextBadgeNoEventHandler GetNextBadgeNo;

      protected override void AttachInterfaces()
      {
        this.ocx = (PelleNia.EptReading)this.GetOcx();
      }

      protected override void CreateSink()
      {
        this.eventMulticaster = new AxEptReadingEventMulticaster(this);
        this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PelleNia.__EptReading));
      }

      protected override void DetachSink()
      {
        if (this.cookie != null)
        {
          this.cookie.Disconnect();
        }
      }

      internal void RaiseOnGetNextBadge(object sender, __EptReading_GetNextBadgeEvent e)
      {
        if (this.GetNextBadge != null)
        {
          this.GetNextBadge(sender, e);
        }
      }

      internal void RaiseOnGetNextBadgeNo(object sender, __EptReading_GetNextBadgeNoEvent e)
      {
        if (this.GetNextBadgeNo != null)
        {
          this.GetNextBadgeNo(sender, e);
        }
      }
  }

  public delegate void __EptReading_GetNextBadgeEventHandler(object sender, __EptReading_GetNextBadgeEvent e);

  /// <summary>Event data of GetNextBadge; a handler may change badgeData and the control gets it back.</summary>
  public class __EptReading_GetNextBadgeEvent
  {
      public string badgeData;

      public __EptReading_GetNextBadgeEvent(string badgeData)
      {
        this.badgeData = badgeData;
      }
  }

  public delegate void __EptReading_GetNextBadgeNoEventHandler(object sender, __EptReading_GetNextBadgeNoEvent e);

  /// <summary>Event data of GetNextBadgeNo; a handler may change badgeNo and the control gets it back.</summary>
  public class __EptReading_GetNextBadgeNoEvent
  {
      public int badgeNo;

      public __EptReading_GetNextBadgeNoEvent(int badgeNo)
      {
        this.badgeNo = badgeNo;
      }
  }
}
