/*
 * Wraps the ZalriVia COM control in a Windows Forms AxHost so the rest of the program can treat it
 * as an ordinary control with typed members and .NET events. Every property accessor and every
 * public method except the constructor follows one pattern: check that the interface pointer
 * stored by AttachInterfaces is present, throw InvalidActiveXStateException naming the member if
 * it is not, and otherwise forward the call unchanged. Overloads that leave out optional arguments
 * fill them in by invoking the _ZalriVia method by name through reflection, passing defaults or
 * Missing.Value. Events travel the other way: CreateSink connects a multicaster to the control's
 * __ZalriVia source interface, and the internal Raise methods republish those calls as
 * ReceiveComplete and Error. No member can be used until AxHost has created the control and
 * AttachInterfaces has run.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
namespace AxZalriVia
{
	/// <summary>
	/// The Clsid attribute and the string passed to the base constructor name the same COM class,
	/// and AxHost uses that id to create the control, so the two must stay identical.
	/// DesignTimeVisible lets the designer list the wrapper, and DefaultEvent makes ReceiveComplete
	/// the event the designer wires first. All wrapper state lives in the three private fields
	/// below. None of the control's data is cached here, so every read goes back to the control.
	/// </summary>
	[AxHost.Clsid("{91b8c31c-86ff-4317-bad4-0a6bb57a2b11}"), DesignTimeVisible(true)]
	[DefaultEvent("ReceiveComplete")]
	public class AxZalriVia : AxHost
	{
		/// <summary>
		/// Typed _ZalriVia interface of the hosted control, assigned only in AttachInterfaces. It
		/// stays null until then, and also stays null if the cast there throws, because that
		/// exception is discarded. Every member tests it and throws InvalidActiveXStateException
		/// when it is null, so a NullReferenceException never escapes.
		/// </summary>
		private ZalriVia._ZalriVia ocx;

		/// <summary>
		/// Created in CreateSink with a reference back to this wrapper, and registered as the
		/// receiver of the control's __ZalriVia event calls. It stays null if CreateSink never runs.
		/// </summary>
		private AxZalriViaEventMulticaster eventMulticaster;

		/// <summary>
		/// Connection-point registration that ties eventMulticaster to the control's event
		/// interface. DetachSink uses it to disconnect. It is null if CreateSink never ran, or if
		/// creating the cookie threw.
		/// </summary>
		private ConnectionPointCookie cookie;

		/// <summary>
		/// Each DispId is the dispatch id that identifies the member to the control. Hidden stops
		/// the Windows Forms designer from writing the value into generated code, so these
		/// properties are only ever set from code at run time, once the control exists. Unlike most
		/// properties in this class, this one is typed short rather than string.
		/// </summary>
		[DispId(1745027176), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short CommPort
		{
			get
			{
				// This guard is shared by every accessor. A get before AttachInterfaces has stored
				// the interface, or after that step failed, throws with the member name and
				// PropertyGet, so the error names exactly what was touched.
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CommPort", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				// The value is fetched from the control on each read. Nothing is kept in the
				// wrapper, so two reads can differ if the control changes the value in between.
				return ocx.CommPort;
			}
			set
			{
				// The setter guard reports PropertySet instead of PropertyGet, which lets a
				// handler of InvalidActiveXStateException tell a failed write from a failed read
				// of the same member.
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CommPort", AxHost.ActiveXInvokeKind.PropertySet);
				}
				// The port number is forwarded as given. The wrapper does no range check, so any
				// short, including zero or a negative value, reaches the control, and any
				// rejection comes back as an exception from the interop call.
				ocx.CommPort = value;
			}
		}

		/// <summary>
		/// This string is forwarded both ways without parsing. Whatever format the text must follow
		/// is enforced, if at all, by the control, and the wrapper passes null on without a check.
		/// </summary>
		[DispId(1745027175), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Settings
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Settings", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Settings;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Settings", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Settings = value;
			}
		}

		/// <summary>
		/// This bool is forwarded both ways. The wrapper keeps no copy of the open state, so the
		/// control's own value is the only record of whether the port is open, and reading it back
		/// is the way to learn the real state after a set.
		/// </summary>
		[DispId(1745027174), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PortOpen
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PortOpen", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PortOpen;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PortOpen", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PortOpen = value;
			}
		}

		/// <summary>
		/// This is a plain string pass-through with the same null guard. The wrapper attaches no
		/// tooltip behaviour of its own to it.
		/// </summary>
		[DispId(1745027173), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string ToolTip
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ToolTip", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ToolTip;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ToolTip", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.ToolTip = value;
			}
		}

		/// <summary>
		/// It has a setter like every other property here. The wrapper forwards writes and leaves
		/// it to the control whether a write has any effect.
		/// </summary>
		[DispId(1745027172), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Version
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Version;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Version = value;
			}
		}

		/// <summary>
		/// The DispIds jump from 1745027172 to 1745027170 here, skipping one value. Each id must
		/// equal the one the control uses for that member, so a new member's id has to be copied,
		/// not derived by counting on from its neighbour.
		/// </summary>
		[DispId(1745027170), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_No
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_No", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_No;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_No", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_No = value;
			}
		}

		/// <summary>
		/// From here the card values are exchanged as strings. The wrapper neither converts nor
		/// validates them, so number formatting and empty results are whatever the control produces
		/// or accepts.
		/// </summary>
		[DispId(1745027169), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_SeriesCardX
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_SeriesCardX", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_SeriesCardX;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_SeriesCardX", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_SeriesCardX = value;
			}
		}

		/// <summary>
		/// This follows the same pattern, and the wrapper treats the name as an opaque member of
		/// the control. Any byte layout the name suggests is not handled here; the value crosses as
		/// a string.
		/// </summary>
		[DispId(1745027168), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_SID2byte
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_SID2byte", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_SID2byte;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_SID2byte", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_SID2byte = value;
			}
		}

		/// <summary>
		/// This is a string pass-through with its own DispId. No expiry or time arithmetic happens
		/// in the wrapper, whatever the name suggests.
		/// </summary>
		[DispId(1745027167), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TimeToLive
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TimeToLive", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TimeToLive;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TimeToLive", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TimeToLive = value;
			}
		}

		/// <summary>
		/// The SiS_ group starts here. It uses exactly the same forwarding as the SiC_ group, and
		/// nothing in the wrapper links a value in one group to a value in the other.
		/// </summary>
		[DispId(1745027166), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_Mode
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Mode", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_Mode;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Mode", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_Mode = value;
			}
		}

		/// <summary>
		/// This is forwarded as text. Callers that need it as a number must parse it themselves,
		/// because the wrapper gives no guarantee that the string is numeric or non-empty.
		/// </summary>
		[DispId(1745027165), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_No
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_No", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_No;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_No", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_No = value;
			}
		}

		[DispId(1745027164), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_ID
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_ID;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ID", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_ID = value;
			}
		}

		/// <summary>
		/// This has a separate DispId from SiS_Mode. The two are independent members of the
		/// control, and setting one does nothing to the other in this wrapper.
		/// </summary>
		[DispId(1745027163), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_OpMode
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_OpMode", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_OpMode;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_OpMode", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_OpMode = value;
			}
		}

		/// <summary>
		/// This string is read fresh from the control on every get. Two consecutive reads can
		/// return different text if the control updates the value between them.
		/// </summary>
		[DispId(1745027162), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_ActTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ActTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_ActTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ActTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_ActTime = value;
			}
		}

		/// <summary>
		/// This is a string pass-through. Any date format is the control's, and no parsing into
		/// DateTime happens here.
		/// </summary>
		[DispId(1745027161), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_BattDate
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_BattDate", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_BattDate;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_BattDate", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_BattDate = value;
			}
		}

		/// <summary>
		/// This is exposed as a string even if the control holds a number. Converting it is left
		/// entirely to the caller.
		/// </summary>
		[DispId(1745027160), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_BattValue
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_BattValue", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_BattValue;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_BattValue", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_BattValue = value;
			}
		}

		[DispId(1745027159), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_Software
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Software", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_Software;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Software", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_Software = value;
			}
		}

		/// <summary>
		/// This and SiS_LastAdr are separate string members. The wrapper does no arithmetic between
		/// them and does not keep them consistent with each other.
		/// </summary>
		[DispId(1745027158), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_NextAdr
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_NextAdr", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_NextAdr;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_NextAdr", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_NextAdr = value;
			}
		}

		[DispId(1745027157), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_LastAdr
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_LastAdr", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_LastAdr;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_LastAdr", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_LastAdr = value;
			}
		}

		/// <summary>
		/// This is paired by name with SiS_TimeSI below. Each has its own DispId and is forwarded
		/// on its own, so writing one leaves the other as the control has it.
		/// </summary>
		[DispId(1745027156), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_Time
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Time", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_Time;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Time", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_Time = value;
			}
		}

		[DispId(1745027155), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_TimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_TimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_TimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_TimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_TimeSI = value;
			}
		}

		/// <summary>
		/// A long run of string members starts here, all read and written the same way. Write_Si6
		/// and Write_SiCardX also accept values with matching names as their own ref arguments.
		/// </summary>
		[DispId(1745027154), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Club
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Club", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Club;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Club", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Club = value;
			}
		}

		[DispId(1745027153), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_SurName
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_SurName", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_SurName;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_SurName", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_SurName = value;
			}
		}

		[DispId(1745027152), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_FirstName
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FirstName", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_FirstName;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FirstName", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_FirstName = value;
			}
		}

		[DispId(1745027151), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Country
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Country", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Country;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Country", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Country = value;
			}
		}

		/// <summary>
		/// This is a string pass-through like its neighbours. The wrapper places no limit on length
		/// or content before the value reaches the control.
		/// </summary>
		[DispId(1745027150), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_UID
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_UID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_UID;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_UID", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_UID = value;
			}
		}

		[DispId(1745027149), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Zip
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Zip", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Zip;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Zip", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Zip = value;
			}
		}

		[DispId(1745027148), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_City
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_City", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_City;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_City", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_City = value;
			}
		}

		[DispId(1745027147), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Street
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Street", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Street;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Street", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Street = value;
			}
		}

		[DispId(1745027146), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Phone
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Phone", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Phone;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Phone", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Phone = value;
			}
		}

		[DispId(1745027145), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Fax
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Fax", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Fax;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Fax", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Fax = value;
			}
		}

		[DispId(1745027144), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_PhoneMobile
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_PhoneMobile", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_PhoneMobile;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_PhoneMobile", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_PhoneMobile = value;
			}
		}

		[DispId(1745027143), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Email
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Email", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Email;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Email", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Email = value;
			}
		}

		/// <summary>
		/// This is a plain string both ways. The wrapper enforces no allowed set of values; any
		/// text, including empty, is passed to the control.
		/// </summary>
		[DispId(1745027142), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Sex
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Sex", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Sex;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Sex", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Sex = value;
			}
		}

		/// <summary>
		/// Compare the argument xDayOfBirth of Write_Si6 and xYearOfBirth of Write_SiCardX. Only
		/// this string property is forwarded here, and the wrapper does not relate it to either
		/// argument.
		/// </summary>
		[DispId(1745027141), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_DayOfBirth
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_DayOfBirth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_DayOfBirth;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_DayOfBirth", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_DayOfBirth = value;
			}
		}

		[DispId(1745027140), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_StartNo
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartNo", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_StartNo;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartNo", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_StartNo = value;
			}
		}

		[DispId(1745027139), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Class
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Class", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Class;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Class", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Class = value;
			}
		}

		[DispId(1745027138), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_Course
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Course", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_Course;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_Course", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_Course = value;
			}
		}

		/// <summary>
		/// The four time properties that start here (clear, check, finish and start) each have a
		/// matching ...TimeSI property with its own DispId. The wrapper forwards each one
		/// separately and never converts between the two forms.
		/// </summary>
		[DispId(1745027137), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_ClearTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_ClearTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_ClearTime = value;
			}
		}

		[DispId(1745027136), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_CheckTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_CheckTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_CheckTime = value;
			}
		}

		[DispId(1745027135), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_FinishTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_FinishTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_FinishTime = value;
			}
		}

		[DispId(1745027134), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_StartTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_StartTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_StartTime = value;
			}
		}

		/// <summary>
		/// This is the ...TimeSI counterpart of SiC_ClearTime. It is a separate member, so reading
		/// it does not refresh SiC_ClearTime or the reverse.
		/// </summary>
		[DispId(1745027133), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_ClearTimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearTimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_ClearTimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearTimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_ClearTimeSI = value;
			}
		}

		[DispId(1745027132), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_CheckTimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckTimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_CheckTimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckTimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_CheckTimeSI = value;
			}
		}

		[DispId(1745027131), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_FinishTimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishTimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_FinishTimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishTimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_FinishTimeSI = value;
			}
		}

		[DispId(1745027130), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_StartTimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartTimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_StartTimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartTimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_StartTimeSI = value;
			}
		}

		/// <summary>
		/// It is returned as a string like the other counters, so it needs parsing before any
		/// comparison. Indexed punch data is reached through the get_SiC_Punching... methods
		/// further down, not through this property.
		/// </summary>
		[DispId(1745027129), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_PunchingCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_PunchingCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_PunchingCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_PunchingCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_PunchingCounter = value;
			}
		}

		/// <summary>
		/// The DispIds skip from 1745027129 to 1745027118 here. As with the earlier gap, each id
		/// must be kept exactly as the control defines it.
		/// </summary>
		[DispId(1745027118), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_ClearCodeNumber
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearCodeNumber", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_ClearCodeNumber;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearCodeNumber", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_ClearCodeNumber = value;
			}
		}

		[DispId(1745027117), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_ClearDayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearDayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_ClearDayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearDayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_ClearDayOfWeek = value;
			}
		}

		[DispId(1745027116), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_ClearWeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearWeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_ClearWeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_ClearWeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_ClearWeekCounter = value;
			}
		}

		[DispId(1745027115), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_CheckCodeNumber
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckCodeNumber", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_CheckCodeNumber;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckCodeNumber", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_CheckCodeNumber = value;
			}
		}

		[DispId(1745027114), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_CheckDayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckDayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_CheckDayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckDayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_CheckDayOfWeek = value;
			}
		}

		[DispId(1745027113), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_CheckWeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckWeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_CheckWeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_CheckWeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_CheckWeekCounter = value;
			}
		}

		[DispId(1745027112), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_StartCodeNumber
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartCodeNumber", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_StartCodeNumber;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartCodeNumber", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_StartCodeNumber = value;
			}
		}

		[DispId(1745027111), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_StartDayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartDayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_StartDayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartDayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_StartDayOfWeek = value;
			}
		}

		[DispId(1745027110), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_StartWeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartWeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_StartWeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_StartWeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_StartWeekCounter = value;
			}
		}

		[DispId(1745027109), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_FinishCodeNumber
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishCodeNumber", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_FinishCodeNumber;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishCodeNumber", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_FinishCodeNumber = value;
			}
		}

		[DispId(1745027108), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_FinishDayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishDayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_FinishDayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishDayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_FinishDayOfWeek = value;
			}
		}

		[DispId(1745027107), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_FinishWeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishWeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_FinishWeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_FinishWeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_FinishWeekCounter = value;
			}
		}

		/// <summary>
		/// The station-level day-of-week and week-counter strings are forwarded like the card-level
		/// ones above, with no link between the two groups inside the wrapper.
		/// </summary>
		[DispId(1745027106), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_DayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_DayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_DayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_DayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_DayOfWeek = value;
			}
		}

		[DispId(1745027105), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_WeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_WeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_WeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_WeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_WeekCounter = value;
			}
		}

		/// <summary>
		/// The PC_ members are forwarded like the others. Nothing in the wrapper reads the system
		/// clock, so their values are whatever the control holds or is given.
		/// </summary>
		[DispId(1745027104), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string PC_DayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_DayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PC_DayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_DayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PC_DayOfWeek = value;
			}
		}

		[DispId(1745027103), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string PC_Time
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_Time", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PC_Time;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_Time", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PC_Time = value;
			}
		}

		[DispId(1745027102), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string PC_TimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_TimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PC_TimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_TimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PC_TimeSI = value;
			}
		}

		[DispId(1745027101), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string PC_Date
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_Date", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PC_Date;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PC_Date", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.PC_Date = value;
			}
		}

		/// <summary>
		/// This is a date as a string, kept apart from PC_Date. The wrapper does not compare or
		/// synchronise the two.
		/// </summary>
		[DispId(1745027100), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_Date
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Date", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_Date;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Date", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_Date = value;
			}
		}

		/// <summary>
		/// A run of bool members starts here. A bool crosses to the control through the typed
		/// interop interface, so no manual conversion to a COM boolean is needed in the wrapper.
		/// </summary>
		[DispId(1745027099), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_BackupFull_NewBoard
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_BackupFull_NewBoard", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_BackupFull_NewBoard;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_BackupFull_NewBoard", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_BackupFull_NewBoard = value;
			}
		}

		/// <summary>
		/// This is a bool pass-through. The wrapper does not change how it raises events based on
		/// this value; ReceiveComplete and Error fire only through the sink, whatever the flag
		/// says.
		/// </summary>
		[DispId(1745027098), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_AutoSend
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_AutoSend", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_AutoSend;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_AutoSend", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_AutoSend = value;
			}
		}

		/// <summary>
		/// This flag is forwarded like the others. No method in this wrapper reads it, so it
		/// affects behaviour only inside the control.
		/// </summary>
		[DispId(1745027097), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Use_BS3_6_Commands
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Use_BS3_6_Commands", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Use_BS3_6_Commands;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Use_BS3_6_Commands", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Use_BS3_6_Commands = value;
			}
		}

		/// <summary>
		/// The DispIds jump from 1745027097 to 1745027091 here, leaving a gap of five unused values
		/// between the members declared on either side.
		/// </summary>
		[DispId(1745027091), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TriggerPunchTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TriggerPunchTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TriggerPunchTime = value;
			}
		}

		[DispId(1745027090), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TriggerPunchTimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchTimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TriggerPunchTimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchTimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TriggerPunchTimeSI = value;
			}
		}

		[DispId(1745027089), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TriggerPunchCodeNumber
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchCodeNumber", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TriggerPunchCodeNumber;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchCodeNumber", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TriggerPunchCodeNumber = value;
			}
		}

		[DispId(1745027088), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TriggerPunchDayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchDayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TriggerPunchDayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchDayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TriggerPunchDayOfWeek = value;
			}
		}

		[DispId(1745027087), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TriggerPunchWeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchWeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TriggerPunchWeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchWeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TriggerPunchWeekCounter = value;
			}
		}

		/// <summary>
		/// This is a string even where the name suggests memory contents. Byte-level trigger data
		/// is available separately as a byte array through get_SiC_TriggerPunchRecord.
		/// </summary>
		[DispId(1745027086), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiC_TriggerPunchMem
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchMem", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiC_TriggerPunchMem;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiC_TriggerPunchMem", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiC_TriggerPunchMem = value;
			}
		}

		/// <summary>
		/// This readable and writable property is separate from the
		/// SetSiS_ExtendedProtocol_NewBoard method below. The wrapper does not keep the two in
		/// step, so each reflects only what the control does for that member.
		/// </summary>
		[DispId(1745027085), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_ExtendedProtocol
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ExtendedProtocol", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_ExtendedProtocol;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ExtendedProtocol", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_ExtendedProtocol = value;
			}
		}

		[DispId(1745027084), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_CommProtocolActiv
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_CommProtocolActiv", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_CommProtocolActiv;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_CommProtocolActiv", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_CommProtocolActiv = value;
			}
		}

		[DispId(1745027083), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_Sprint4ms
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Sprint4ms", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_Sprint4ms;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_Sprint4ms", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_Sprint4ms = value;
			}
		}

		[DispId(1745027082), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_OnlyPassword
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_OnlyPassword", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_OnlyPassword;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_OnlyPassword", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_OnlyPassword = value;
			}
		}

		[DispId(1745027081), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SiS_ReadOutCard
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ReadOutCard", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_ReadOutCard;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ReadOutCard", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_ReadOutCard = value;
			}
		}

		/// <summary>
		/// The SiS_Punching... members from here on are all strings with the usual guard. The
		/// wrapper does not assemble them into a single record.
		/// </summary>
		[DispId(1745027080), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingCodeNumber
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingCodeNumber", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingCodeNumber;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingCodeNumber", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingCodeNumber = value;
			}
		}

		[DispId(1745027079), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_ProductID
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ProductID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_ProductID;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_ProductID", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_ProductID = value;
			}
		}

		[DispId(1745027078), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingCardID
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingCardID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingCardID;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingCardID", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingCardID = value;
			}
		}

		[DispId(1745027077), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingDayOfWeek
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingDayOfWeek", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingDayOfWeek;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingDayOfWeek", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingDayOfWeek = value;
			}
		}

		[DispId(1745027076), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingWeekCounter
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingWeekCounter", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingWeekCounter;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingWeekCounter", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingWeekCounter = value;
			}
		}

		[DispId(1745027075), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingDate
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingDate", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingDate;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingDate", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingDate = value;
			}
		}

		[DispId(1745027074), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingTime
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingTime", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingTime;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingTime", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingTime = value;
			}
		}

		[DispId(1745027073), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SiS_PunchingTimeSI
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingTimeSI", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.SiS_PunchingTimeSI;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("SiS_PunchingTimeSI", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.SiS_PunchingTimeSI = value;
			}
		}

		/// <summary>
		/// The delegate is read only in RaiseOnReceiveComplete. Handlers run on whatever thread
		/// invokes that method, because the wrapper does no marshalling of its own.
		/// </summary>
		public event __ZalriVia_ReceiveCompleteEventHandler ReceiveComplete;

		/// <summary>
		/// This is fired only from RaiseOnError, which passes sender and arguments on unchanged.
		/// </summary>
		public event __ZalriVia_ErrorEventHandler Error;

		/// <summary>
		/// Record data comes back from the control as a byte array and is returned as is. There is
		/// no null or length check in the wrapper, so callers must handle an empty or short array.
		/// </summary>
		public virtual byte[] get_SiC_StartRecord()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_StartRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_StartRecord();
		}

		/// <summary>
		/// The array is taken by ref because the interface declares it that way, so after the call
		/// the caller's variable may refer to whatever array the control left in the parameter.
		/// </summary>
		public virtual void set_SiC_StartRecord(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_StartRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_StartRecord(ref param0);
		}

		/// <summary>
		/// This follows the same get pattern as the start record. The method is named with the get_
		/// prefix because the array is exposed as a method pair rather than a C# property.
		/// </summary>
		public virtual byte[] get_SiC_FinishRecord()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_FinishRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_FinishRecord();
		}

		/// <summary>
		/// The ref semantics match set_SiC_StartRecord. The caller's array variable can be replaced
		/// by the call.
		/// </summary>
		public virtual void set_SiC_FinishRecord(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_FinishRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_FinishRecord(ref param0);
		}

		public virtual byte[] get_SiC_CheckRecord()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_CheckRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_CheckRecord();
		}

		public virtual void set_SiC_CheckRecord(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_CheckRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_CheckRecord(ref param0);
		}

		public virtual byte[] get_SiC_ClearRecord()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_ClearRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_ClearRecord();
		}

		public virtual void set_SiC_ClearRecord(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_ClearRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_ClearRecord(ref param0);
		}

		public virtual byte[] get_SiC_TriggerPunchRecord()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_TriggerPunchRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_TriggerPunchRecord();
		}

		public virtual void set_SiC_TriggerPunchRecord(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_TriggerPunchRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_TriggerPunchRecord(ref param0);
		}

		/// <summary>
		/// This returns the control's backup data as bytes. Reading it in pieces is done with
		/// GetSiS_BackUp_NewBoard, which takes an address and a length instead.
		/// </summary>
		public virtual byte[] get_SiS_BackUp()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiS_BackUp", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiS_BackUp();
		}

		/// <summary>
		/// It takes the array by ref, like the other byte-array setters, so the caller's reference
		/// may change after the call.
		/// </summary>
		public virtual void set_SiS_BackUp(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiS_BackUp", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiS_BackUp(ref param0);
		}

		/// <summary>
		/// This is a pure string pass-through with reConvertPrint and ConvertPrint as a pair. The
		/// conversion happens entirely inside the control, and the wrapper adds no checks on null
		/// or empty input.
		/// </summary>
		public virtual string reConvertPrint(string sCopy)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("reConvertPrint", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.reConvertPrint(sCopy);
		}

		public virtual string ConvertPrint(string sCopy)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ConvertPrint", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.ConvertPrint(sCopy);
		}

		/// <summary>
		/// It takes an int and returns the control's text for it. No formatting is done here, so
		/// the output format is the control's.
		/// </summary>
		public virtual string GetTimeSI(int l_TimeSI)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTimeSI", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetTimeSI(l_TimeSI);
		}

		/// <summary>
		/// The arithmetic is delegated to the control. The wrapper does not compute lVal1 + lVal2
		/// itself, so any range or wrap-around rule is whatever the control applies.
		/// </summary>
		public virtual int AddTimeSi(int lVal1, int lVal2)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AddTimeSi", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.AddTimeSi(lVal1, lVal2);
		}

		/// <summary>
		/// Like AddTimeSi, the result comes from the control, and the order of lVal1 and lVal2 is
		/// passed through unchanged.
		/// </summary>
		public virtual int DifTimeSi(int lVal1, int lVal2)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("DifTimeSi", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.DifTimeSi(lVal1, lVal2);
		}

		/// <summary>
		/// This short overload supplies an empty string for sHeading. It calls _ZalriVia.AppendFile
		/// by name through reflection with a three-element array, so it behaves like the
		/// three-argument overload given "". Unlike that overload, an exception thrown by the
		/// control arrives wrapped in TargetInvocationException.
		/// </summary>
		public virtual void AppendFile(string sFileName, string sOutLine)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AppendFile", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// The element order must match the interface signature (sFileName, sOutLine,
			// sHeading), because MethodInfo.Invoke binds arguments by position.
			object[] array = new object[3] { sFileName, sOutLine, "" };
			typeof(ZalriVia._ZalriVia).GetMethod("AppendFile").Invoke(ocx, array);
		}

		public virtual void AppendFile(string sFileName, string sOutLine, string sHeading)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AppendFile", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.AppendFile(sFileName, sOutLine, sHeading);
		}

		/// <summary>
		/// It takes no arguments and returns nothing, so its only way to report failure to the
		/// caller is an exception from the control.
		/// </summary>
		public virtual void SendArray()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SendArray", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SendArray();
		}

		/// <summary>
		/// This short form fills byAdr3 with zero and vZK with Missing.Value, which COM interop
		/// treats as an omitted optional argument. It then calls the six-parameter interface method
		/// by reflection.
		/// </summary>
		public virtual void makeCommandArray(short index, byte byKZ, byte byAdr1, byte byAdr2)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("makeCommandArray", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// The cast in (byte)0 matters. A bare 0 would box an int, which Invoke cannot narrow
			// to the byte parameter and would reject with an ArgumentException.
			object[] array = new object[6] { index, byKZ, byAdr1, byAdr2, (byte)0, Missing.Value };
			typeof(ZalriVia._ZalriVia).GetMethod("makeCommandArray").Invoke(ocx, array);
		}

		/// <summary>
		/// The full form calls the interface directly. vZK is typed object, so any COM-compatible
		/// value, or Missing.Value, may be passed.
		/// </summary>
		public virtual void makeCommandArray(short index, byte byKZ, byte byAdr1, byte byAdr2, byte byAdr3, object vZK)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("makeCommandArray", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.makeCommandArray(index, byKZ, byAdr1, byAdr2, byAdr3, vZK);
		}

		/// <summary>
		/// The argument and result are forwarded without inspection. The byte array returned is
		/// whatever the control builds from vZK.
		/// </summary>
		public virtual byte[] makeSendArray(object vZK)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("makeSendArray", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.makeSendArray(vZK);
		}

		/// <summary>
		/// This and isAllBytes return the control's bool verdict on vZK. The wrapper does no byte
		/// comparison of its own.
		/// </summary>
		public virtual bool isNoPunch(object vZK)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("isNoPunch", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.isNoPunch(vZK);
		}

		public virtual bool isAllBytes(object vZK, byte byVG)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("isAllBytes", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.isAllBytes(vZK, byVG);
		}

		/// <summary>
		/// The name is used as the control defines it. The wrapper only forwards vZK and returns
		/// the control's string.
		/// </summary>
		public virtual string aGibSiSNr(object vZK)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("aGibSiSNr", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.aGibSiSNr(vZK);
		}

		/// <summary>
		/// Unlike its siblings, this reads through the _ZalriVia indexer, ocx[index], rather than a
		/// named get_ method. The index is passed as given, with no bounds check here.
		/// </summary>
		public virtual string get_SiC_PunchingTimes(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingTimes", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx[index];
		}

		/// <summary>
		/// Each indexed get_/set_ pair from here forwards the short index and the value unchanged.
		/// The valid index range is known only to the control, and an out-of-range index surfaces
		/// as whatever exception the call raises.
		/// </summary>
		public virtual string get_SiC_PunchingTimesSI(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingTimesSI", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingTimesSI(index);
		}

		public virtual void set_SiC_PunchingTimesSI(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingTimesSI", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingTimesSI(index, param0);
		}

		public virtual byte[] get_SiC_PunchingRecords(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingRecords", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingRecords(index);
		}

		/// <summary>
		/// Here the index comes first and the record array is passed by ref, so the caller's array
		/// variable may be replaced by the control.
		/// </summary>
		public virtual void set_SiC_PunchingRecords(short index, ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingRecords", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingRecords(index, ref param0);
		}

		/// <summary>
		/// Course values and performance values are separate indexed string lists. Writing one
		/// index of either list touches only that slot, as far as the wrapper is concerned.
		/// </summary>
		public virtual string get_SiC_CourseValue(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_CourseValue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_CourseValue(index);
		}

		public virtual void set_SiC_CourseValue(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_CourseValue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_CourseValue(index, param0);
		}

		public virtual string get_SiC_PerformanceValue(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PerformanceValue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PerformanceValue(index);
		}

		public virtual void set_SiC_PerformanceValue(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PerformanceValue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PerformanceValue(index, param0);
		}

		/// <summary>
		/// The per-punch code numbers, station IDs, dates, days of week and week counters are
		/// exposed as parallel indexed lists. The wrapper does not check that the same index refers
		/// to the same punch across them.
		/// </summary>
		public virtual string get_SiC_PunchingCodeNumbers(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingCodeNumbers", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingCodeNumbers(index);
		}

		public virtual void set_SiC_PunchingCodeNumbers(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingCodeNumbers", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingCodeNumbers(index, param0);
		}

		public virtual string get_SiC_PunchingSiS_IDs(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingSiS_IDs", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingSiS_IDs(index);
		}

		public virtual void set_SiC_PunchingSiS_IDs(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingSiS_IDs", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingSiS_IDs(index, param0);
		}

		public virtual string get_SiC_PunchingDates(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingDates", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingDates(index);
		}

		public virtual void set_SiC_PunchingDates(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingDates", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingDates(index, param0);
		}

		public virtual string get_SiC_PunchingDaysOfWeek(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingDaysOfWeek", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingDaysOfWeek(index);
		}

		public virtual void set_SiC_PunchingDaysOfWeek(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingDaysOfWeek", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingDaysOfWeek(index, param0);
		}

		public virtual string get_SiC_PunchingWeekCounters(short index)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_SiC_PunchingWeekCounters", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_SiC_PunchingWeekCounters(index);
		}

		public virtual void set_SiC_PunchingWeekCounters(short index, string param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_SiC_PunchingWeekCounters", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_SiC_PunchingWeekCounters(index, param0);
		}

		/// <summary>
		/// This short overload passes ZalriVia.Set_Type.set_no as xTest and calls the five-parameter
		/// interface method by reflection. The ref arguments are copied back afterwards by hand.
		/// </summary>
		public virtual object Initialize(ref object xCommPort, ref object xBaudrate, ZalriVia.ms_Type xSprint, string xAutoSendBlocks)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// The arguments are boxed in the interface's parameter order. The enum values are
			// boxed as their own enum types, so Invoke can bind them without conversion.
			object[] array = new object[5]
			{
				xCommPort,
				xBaudrate,
				xSprint,
				xAutoSendBlocks,
				ZalriVia.Set_Type.set_no
			};
			// Invoke returns the control's result as object, unchanged. Exceptions from the
			// control come wrapped in TargetInvocationException, unlike the direct overload below.
			object result = typeof(ZalriVia._ZalriVia).GetMethod("Initialize").Invoke(ocx, array);
			// Reflection writes by-ref results back into the argument array, not into the caller's
			// variables. Without these two copies, any port or baud value the control sets would
			// be lost.
			xCommPort = array[0];
			xBaudrate = array[1];
			return result;
		}

		/// <summary>
		/// This is a direct call, so the interop layer itself updates xCommPort and xBaudrate. The
		/// caller should pass variables it is prepared to see changed.
		/// </summary>
		public virtual object Initialize(ref object xCommPort, ref object xBaudrate, ZalriVia.ms_Type xSprint, string xAutoSendBlocks, ZalriVia.Set_Type xTest)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.Initialize(ref xCommPort, ref xBaudrate, xSprint, xAutoSendBlocks, xTest);
		}

		/// <summary>
		/// Many methods from here return the control's result as object. The wrapper never inspects
		/// it, so callers must know its runtime type before casting.
		/// </summary>
		public virtual object GetSiS_LastAdr_NewBoard()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSiS_LastAdr_NewBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetSiS_LastAdr_NewBoard();
		}

		/// <summary>
		/// The address and length go to the control unchecked. A byLength of zero or an address
		/// past the end is handled, or rejected, by the control alone.
		/// </summary>
		public virtual object GetSiS_BackUp_NewBoard(int lAdr, byte byLength)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSiS_BackUp_NewBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetSiS_BackUp_NewBoard(lAdr, byLength);
		}

		/// <summary>
		/// The enum argument is forwarded as is. This call does not update the SiS_ExtendedProtocol
		/// property in the wrapper, because there is no cached copy to update.
		/// </summary>
		public virtual object SetSiS_ExtendedProtocol_NewBoard(ZalriVia.Set_Type bySet)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetSiS_ExtendedProtocol_NewBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetSiS_ExtendedProtocol_NewBoard(bySet);
		}

		/// <summary>
		/// It takes a Set_Baud value, not a number. The enum restricts what callers can pass at
		/// compile time, although a cast int still reaches the control unchecked.
		/// </summary>
		public virtual object SetSiS_Baudrate(ZalriVia.Set_Baud bySet)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetSiS_Baudrate", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetSiS_Baudrate(bySet);
		}

		public virtual object GetSiS_CPC()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSiS_CPC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetSiS_CPC();
		}

		/// <summary>
		/// GetMode, SetModeDirect and SetModeRemote take no arguments. Each returns the control's
		/// object result without interpretation.
		/// </summary>
		public virtual object GetMode()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetMode", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetMode();
		}

		public virtual object SetModeDirect()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetModeDirect", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetModeDirect();
		}

		public virtual object SetModeRemote()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetModeRemote", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetModeRemote();
		}

		/// <summary>
		/// GetTime, SetTime and SetPcTimeWithStation carry no time values as arguments, so whatever
		/// clock values they use are taken and applied inside the control.
		/// </summary>
		public virtual object GetTime()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetTime();
		}

		public virtual object SetTime()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetTime();
		}

		public virtual object SetPcTimeWithStation()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetPcTimeWithStation", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetPcTimeWithStation();
		}

		/// <summary>
		/// It takes no arguments and returns the control's object result unchanged. The wrapper
		/// keeps no record of whether this call was made.
		/// </summary>
		public virtual object SetSiS_OFF()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetSiS_OFF", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetSiS_OFF();
		}

		/// <summary>
		/// It returns void, so the wrapper hands back no card data from this call. iBlocks is an
		/// enum value passed straight through.
		/// </summary>
		public virtual void Read_SiC_CardX(ZalriVia.CardXCardRead_Type iBlocks)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Read_SiC_CardX", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Read_SiC_CardX(iBlocks);
		}

		/// <summary>
		/// This follows the same void pattern as Read_SiC_CardX, with no arguments at all.
		/// </summary>
		public virtual void Read_SiC_5()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Read_SiC_5", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Read_SiC_5();
		}

		public virtual void Read_SiC_6(ZalriVia.Card6Read_Type iBlocks)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Read_SiC_6", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Read_SiC_6(iBlocks);
		}

		/// <summary>
		/// It returns nothing. The wrapper clears no state of its own here, because it holds none.
		/// </summary>
		public virtual void Clear_CardData()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Clear_CardData", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Clear_CardData();
		}

		/// <summary>
		/// This short overload defaults xType to ZalriVia.Command_Type.SI_Standard and calls the
		/// interface by reflection, so control exceptions arrive wrapped in
		/// TargetInvocationException.
		/// </summary>
		public virtual object Command(object vCode)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Command", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			object[] array = new object[2]
			{
				vCode,
				ZalriVia.Command_Type.SI_Standard
			};
			return typeof(ZalriVia._ZalriVia).GetMethod("Command").Invoke(ocx, array);
		}

		/// <summary>
		/// This direct form takes an explicit Command_Type. vCode is an object and is forwarded
		/// without inspection.
		/// </summary>
		public virtual object Command(object vCode, ZalriVia.Command_Type xType)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Command", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.Command(vCode, xType);
		}

		public virtual object BeepIfCardReady()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("BeepIfCardReady", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.BeepIfCardReady();
		}

		/// <summary>
		/// xCount is passed by ref, so after the call the caller's variable may hold a value set by
		/// the control.
		/// </summary>
		public virtual object BeepIfStationReady(ref object xCount)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("BeepIfStationReady", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.BeepIfStationReady(ref xCount);
		}

		public virtual object GetSiS_No_NewBoard()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSiS_No_NewBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetSiS_No_NewBoard();
		}

		public virtual object GetSiS_sdata_NewBoard()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSiS_sdata_NewBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetSiS_sdata_NewBoard();
		}

		/// <summary>
		/// All six parts are passed by ref as object. The wrapper neither range-checks nor converts
		/// them, so a month of 13 reaches the control as given, and the control may write back into
		/// any of the six variables.
		/// </summary>
		public virtual object SetDefinedTime(ref object xYear, ref object xMonth, ref object xDay, ref object xHour, ref object xMinute, ref object xSecond)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetDefinedTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SetDefinedTime(ref xYear, ref xMonth, ref xDay, ref xHour, ref xMinute, ref xSecond);
		}

		/// <summary>
		/// This argument-free overload passes Missing.Value for all fourteen optional parameters,
		/// so each one counts as omitted. The control then applies its own default for every field.
		/// </summary>
		public virtual object Write_Si6()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Write_Si6", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			object[] array = new object[14]
			{
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value
			};
			// Values the control writes back into the array are dropped here, because this
			// overload has no caller variables to copy them into.
			return typeof(ZalriVia._ZalriVia).GetMethod("Write_Si6").Invoke(ocx, array);
		}

		/// <summary>
		/// Each of the fourteen fields is passed by ref as object, in this exact order. Any value
		/// the control writes back replaces the caller's variable.
		/// </summary>
		public virtual object Write_Si6(ref object xStartNo, ref object xClass, ref object xSurName, ref object xFirstName, ref object xCountry, ref object xClub, ref object xUserID, ref object xMobilePhoneNo, ref object xEmail, ref object xZip, ref object xCity, ref object xStreet, ref object xSex, ref object xDayOfBirth)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Write_Si6", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.Write_Si6(ref xStartNo, ref xClass, ref xSurName, ref xFirstName, ref xCountry, ref xClub, ref xUserID, ref xMobilePhoneNo, ref xEmail, ref xZip, ref xCity, ref xStreet, ref xSex, ref xDayOfBirth);
		}

		public virtual object Clear_SiCard_NewBoard()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Clear_SiCard_NewBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.Clear_SiCard_NewBoard();
		}

		/// <summary>
		/// This argument-free overload passes Missing.Value for all eleven optional parameters,
		/// mirroring Write_Si6 but with this method's shorter field list.
		/// </summary>
		public virtual object Write_SiCardX()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Write_SiCardX", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			object[] array = new object[11]
			{
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value
			};
			return typeof(ZalriVia._ZalriVia).GetMethod("Write_SiCardX").Invoke(ocx, array);
		}

		/// <summary>
		/// The field list differs from Write_Si6's: there is no start number, class or user ID, and
		/// it takes xYearOfBirth instead of xDayOfBirth. Each field is passed by ref, so the
		/// control may update the caller's variables.
		/// </summary>
		public virtual object Write_SiCardX(ref object xSurName, ref object xFirstName, ref object xCountry, ref object xClub, ref object xMobilePhoneNo, ref object xEmail, ref object xZip, ref object xCity, ref object xStreet, ref object xSex, ref object xYearOfBirth)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Write_SiCardX", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.Write_SiCardX(ref xSurName, ref xFirstName, ref xCountry, ref xClub, ref xMobilePhoneNo, ref xEmail, ref xZip, ref xCity, ref xStreet, ref xSex, ref xYearOfBirth);
		}

		/// <summary>
		/// indexYear, lCourseVal and lPerformanceVal go to the control unchecked. Any limit on the
		/// index or values is the control's.
		/// </summary>
		public virtual object Write_SiCardX_Bonus(byte indexYear, int lCourseVal, int lPerformanceVal)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Write_SiCardX_Bonus", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.Write_SiCardX_Bonus(indexYear, lCourseVal, lPerformanceVal);
		}

		/// <summary>
		/// This short overload passes (short)0 for iDec. The cast keeps the boxed value a short; a
		/// bare 0 would box an int that Invoke cannot bind to the short parameter.
		/// </summary>
		public virtual string zeit(string sSecTime)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("zeit", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			object[] array = new object[2]
			{
				sSecTime,
				(short)0
			};
			// Invoke returns object, and the cast to string succeeds for a string or null result.
			// Any other runtime type would throw InvalidCastException.
			return (string)typeof(ZalriVia._ZalriVia).GetMethod("zeit").Invoke(ocx, array);
		}

		public virtual string zeit(string sSecTime, short iDec)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("zeit", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.zeit(sSecTime, iDec);
		}

		/// <summary>
		/// This short overload supplies Missing.Value as the delimiter, so the control uses its own
		/// default. xBinary is copied back afterwards because it is a ref parameter.
		/// </summary>
		public virtual string ViewHex(ref object xBinary)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ViewHex", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			object[] array = new object[2] { xBinary, Missing.Value };
			string result = (string)typeof(ZalriVia._ZalriVia).GetMethod("ViewHex").Invoke(ocx, array);
			// The copy back from the array is what makes xBinary act as ref in this overload.
			// Reflection updates only the array slot.
			xBinary = array[0];
			return result;
		}

		public virtual string ViewHex(ref object xBinary, object xDelimiter)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ViewHex", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.ViewHex(ref xBinary, xDelimiter);
		}

		/// <summary>
		/// Returns decimal, as the interface declares. The wrapper performs no conversion of vZK
		/// itself.
		/// </summary>
		public virtual decimal BinToNum(object vZK)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("BinToNum", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.BinToNum(vZK);
		}

		/// <summary>
		/// xLen is forwarded as given. Whether a number too large for xLen bytes is truncated or
		/// rejected is decided by the control.
		/// </summary>
		public virtual byte[] NumToBin(object vNumber, byte xLen)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("NumToBin", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.NumToBin(vNumber, xLen);
		}

		/// <summary>
		/// The get_ and set_ AES_Input pair follows the same byte-array pattern as the record
		/// accessors, including the ref parameter on the setter.
		/// </summary>
		public virtual byte[] get_AES_Input()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("get_AES_Input", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.get_AES_Input();
		}

		public virtual void set_AES_Input(ref byte[] param0)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("set_AES_Input", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.set_AES_Input(ref param0);
		}

		/// <summary>
		/// The string must equal the Clsid attribute on the class. AxHost creates the COM object
		/// from it, and the null guards stay active until that creation has happened and
		/// AttachInterfaces has run.
		/// </summary>
		public AxZalriVia()
			: base("91b8c31c-86ff-4317-bad4-0a6bb57a2b11")
		{
		}

		/// <summary>
		/// AxHost calls this to hook up events once the control exists. Any exception is caught and
		/// ignored, so a failure leaves the wrapper usable for calls while ReceiveComplete and
		/// Error never fire.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxZalriViaEventMulticaster(this);
				// The multicaster must exist before the cookie is made, because the cookie
				// registers that object as the receiver for the __ZalriVia source interface of ocx.
				cookie = new ConnectionPointCookie(ocx, eventMulticaster, typeof(ZalriVia.__ZalriVia));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// AxHost calls this when tearing the control down, ending event delivery. If cookie is
		/// null because CreateSink failed, the resulting exception is caught and ignored.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// AxHost calls this after creating the control. GetOcx returns the raw COM object, and the
		/// cast yields the typed interface that every member uses. If the cast throws, the
		/// exception is discarded and ocx stays null, so every member then throws
		/// InvalidActiveXStateException.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (ZalriVia._ZalriVia)GetOcx();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// This is internal, so only code in this assembly can fire the event. Sender and arguments
		/// pass through unchanged, and when nothing is subscribed the call does nothing.
		/// </summary>
		internal void RaiseOnReceiveComplete(object sender, __ZalriVia_ReceiveCompleteEvent e)
		{
			if (this.ReceiveComplete != null)
			{
				this.ReceiveComplete(sender, e);
			}
		}

		/// <summary>
		/// This mirrors RaiseOnReceiveComplete for Error, with the same null check and the same
		/// pass-through of sender and event arguments.
		/// </summary>
		internal void RaiseOnError(object sender, __ZalriVia_ErrorEvent e)
		{
			if (this.Error != null)
			{
				this.Error(sender, e);
			}
		}
	}
}
