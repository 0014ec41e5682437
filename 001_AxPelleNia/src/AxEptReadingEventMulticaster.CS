namespace AxPelleNia
{
  using System.Runtime.InteropServices;
  [ClassInterface(ClassInterfaceType.None)]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Design")]
  public class AxEptReadingEventMulticaster : global::PelleNia.__EptReading
  {
      private AxEptReading parent;

      public AxEptReadingEventMulticaster(AxEptReading parent)
      {
      		this.parent =  parent;
      }

      public virtual void GetNextBadge(ref string badgeData)
      {
        
        __EptReading_GetNextBadgeEvent e=new __EptReading_GetNextBadgeEvent(badgeData);
        parent.RaiseOnGetNextBadge(parent, e);
        badgeData = e.badgeData;
        return;
      }
      
      public virtual void GetNextBadgeNo(ref int badgeNo)
      {
        
        __EptReading_GetNextBadgeNoEvent e=new __EptReading_GetNextBadgeNoEvent(badgeNo);
        parent.RaiseOnGetNextBadgeNo(parent, e);
        badgeNo = e.badgeNo;
        return;
      }
  }
}
