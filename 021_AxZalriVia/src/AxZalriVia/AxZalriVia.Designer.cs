using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace AxZalriVia {
	#region Class definitions
	[System.ComponentModel.DefaultEvent("ReceiveComplete")]
	[System.Windows.Forms.AxHost.ClsidAttribute("{91b8c31c-86ff-4317-bad4-0a6bb57a2b11}")]
	[DesignTimeVisible( true )]
	public class AxZalriVia : System.Windows.Forms.AxHost {
		public AxZalriVia() : base( "91b8c31c-86ff-4317-bad4-0a6bb57a2b11" ) { }

		public virtual System.Byte[] get_SiC_StartRecord() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_StartRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.SiC_StartRecord;
			return res;
		}
		public virtual System.Byte[] get_SiC_FinishRecord() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_FinishRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.SiC_FinishRecord;
			return res;
		}
		public virtual System.Byte[] get_SiC_CheckRecord() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_CheckRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.SiC_CheckRecord;
			return res;
		}
		public virtual System.Byte[] get_SiC_ClearRecord() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_ClearRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.SiC_ClearRecord;
			return res;
		}
		public virtual System.Byte[] get_SiC_TriggerPunchRecord() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_TriggerPunchRecord", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.SiC_TriggerPunchRecord;
			return res;
		}
		public virtual System.Byte[] get_SiS_BackUp() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiS_BackUp", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.SiS_BackUp;
			return res;
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027176 )]
		public virtual System.Int16 CommPort {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "CommPort", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.CommPort;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "CommPort", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.CommPort = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027175 )]
		public virtual System.String Settings {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Settings", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.Settings;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Settings", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.Settings = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027174 )]
		public virtual System.Boolean PortOpen {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PortOpen", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.PortOpen;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PortOpen", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.PortOpen = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027173 )]
		public virtual System.String ToolTip {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "ToolTip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.ToolTip;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "ToolTip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.ToolTip = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027172 )]
		public virtual System.String Version {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Version", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.Version;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Version", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.Version = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027170 )]
		public virtual System.String SiC_No {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_No", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_No;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_No", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_No = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027169 )]
		public virtual System.String SiC_SeriesCardX {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_SeriesCardX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_SeriesCardX;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_SeriesCardX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_SeriesCardX = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027168 )]
		public virtual System.String SiC_SID2byte {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_SID2byte", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_SID2byte;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_SID2byte", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_SID2byte = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027167 )]
		public virtual System.String SiC_TimeToLive {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TimeToLive", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TimeToLive;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TimeToLive", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TimeToLive = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027166 )]
		public virtual System.String SiS_Mode {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Mode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_Mode;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Mode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_Mode = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027165 )]
		public virtual System.String SiS_No {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_No", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_No;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_No", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_No = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027164 )]
		public virtual System.String SiS_ID {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_ID;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_ID = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027163 )]
		public virtual System.String SiS_OpMode {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_OpMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_OpMode;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_OpMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_OpMode = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027162 )]
		public virtual System.String SiS_ActTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ActTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_ActTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ActTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_ActTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027161 )]
		public virtual System.String SiS_BattDate {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_BattDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_BattDate;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_BattDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_BattDate = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027160 )]
		public virtual System.String SiS_BattValue {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_BattValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_BattValue;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_BattValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_BattValue = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027159 )]
		public virtual System.String SiS_Software {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Software", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_Software;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Software", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_Software = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027158 )]
		public virtual System.String SiS_NextAdr {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_NextAdr", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_NextAdr;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_NextAdr", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_NextAdr = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027157 )]
		public virtual System.String SiS_LastAdr {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_LastAdr", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_LastAdr;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_LastAdr", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_LastAdr = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027156 )]
		public virtual System.String SiS_Time {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Time", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_Time;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Time", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_Time = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027155 )]
		public virtual System.String SiS_TimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_TimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_TimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_TimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_TimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027154 )]
		public virtual System.String SiC_Club {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Club", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Club;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Club", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Club = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027153 )]
		public virtual System.String SiC_SurName {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_SurName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_SurName;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_SurName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_SurName = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027152 )]
		public virtual System.String SiC_FirstName {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FirstName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_FirstName;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FirstName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_FirstName = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027151 )]
		public virtual System.String SiC_Country {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Country", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Country;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Country", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Country = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027150 )]
		public virtual System.String SiC_UID {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_UID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_UID;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_UID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_UID = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027149 )]
		public virtual System.String SiC_Zip {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Zip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Zip;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Zip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Zip = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027148 )]
		public virtual System.String SiC_City {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_City", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_City;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_City", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_City = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027147 )]
		public virtual System.String SiC_Street {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Street", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Street;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Street", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Street = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027146 )]
		public virtual System.String SiC_Phone {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Phone", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Phone;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Phone", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Phone = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027145 )]
		public virtual System.String SiC_Fax {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Fax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Fax;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Fax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Fax = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027144 )]
		public virtual System.String SiC_PhoneMobile {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_PhoneMobile", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_PhoneMobile;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_PhoneMobile", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_PhoneMobile = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027143 )]
		public virtual System.String SiC_Email {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Email", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Email;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Email", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Email = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027142 )]
		public virtual System.String SiC_Sex {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Sex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Sex;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Sex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Sex = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027141 )]
		public virtual System.String SiC_DayOfBirth {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_DayOfBirth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_DayOfBirth;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_DayOfBirth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_DayOfBirth = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027140 )]
		public virtual System.String SiC_StartNo {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartNo", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_StartNo;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartNo", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_StartNo = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027139 )]
		public virtual System.String SiC_Class {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Class", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Class;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Class", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Class = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027138 )]
		public virtual System.String SiC_Course {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Course", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_Course;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_Course", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_Course = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027137 )]
		public virtual System.String SiC_ClearTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_ClearTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_ClearTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027136 )]
		public virtual System.String SiC_CheckTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_CheckTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_CheckTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027135 )]
		public virtual System.String SiC_FinishTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_FinishTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_FinishTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027134 )]
		public virtual System.String SiC_StartTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_StartTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_StartTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027133 )]
		public virtual System.String SiC_ClearTimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_ClearTimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_ClearTimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027132 )]
		public virtual System.String SiC_CheckTimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_CheckTimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_CheckTimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027131 )]
		public virtual System.String SiC_FinishTimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_FinishTimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_FinishTimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027130 )]
		public virtual System.String SiC_StartTimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_StartTimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_StartTimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027129 )]
		public virtual System.String SiC_PunchingCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_PunchingCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_PunchingCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_PunchingCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_PunchingCounter = value;
			}
		}
		public virtual System.String get_SiC_PunchingTimes( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingTimes", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingTimes( index );
			return res;
		}
		public virtual System.String get_SiC_PunchingTimesSI( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingTimesSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingTimesSI( index );
			return res;
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027118 )]
		public virtual System.String SiC_ClearCodeNumber {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_ClearCodeNumber;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_ClearCodeNumber = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027117 )]
		public virtual System.String SiC_ClearDayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_ClearDayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_ClearDayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027116 )]
		public virtual System.String SiC_ClearWeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_ClearWeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_ClearWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_ClearWeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027115 )]
		public virtual System.String SiC_CheckCodeNumber {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_CheckCodeNumber;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_CheckCodeNumber = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027114 )]
		public virtual System.String SiC_CheckDayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_CheckDayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_CheckDayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027113 )]
		public virtual System.String SiC_CheckWeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_CheckWeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_CheckWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_CheckWeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027112 )]
		public virtual System.String SiC_StartCodeNumber {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_StartCodeNumber;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_StartCodeNumber = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027111 )]
		public virtual System.String SiC_StartDayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_StartDayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_StartDayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027110 )]
		public virtual System.String SiC_StartWeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_StartWeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_StartWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_StartWeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027109 )]
		public virtual System.String SiC_FinishCodeNumber {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_FinishCodeNumber;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_FinishCodeNumber = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027108 )]
		public virtual System.String SiC_FinishDayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_FinishDayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_FinishDayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027107 )]
		public virtual System.String SiC_FinishWeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_FinishWeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_FinishWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_FinishWeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027106 )]
		public virtual System.String SiS_DayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_DayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_DayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_DayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_DayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027105 )]
		public virtual System.String SiS_WeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_WeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_WeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_WeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_WeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027104 )]
		public virtual System.String PC_DayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_DayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.PC_DayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_DayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.PC_DayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027103 )]
		public virtual System.String PC_Time {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_Time", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.PC_Time;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_Time", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.PC_Time = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027102 )]
		public virtual System.String PC_TimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_TimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.PC_TimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_TimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.PC_TimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027101 )]
		public virtual System.String PC_Date {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_Date", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.PC_Date;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "PC_Date", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.PC_Date = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027100 )]
		public virtual System.String SiS_Date {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Date", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_Date;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Date", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_Date = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027099 )]
		public virtual System.Boolean SiS_BackupFull_NewBoard {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_BackupFull_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_BackupFull_NewBoard;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_BackupFull_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_BackupFull_NewBoard = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027098 )]
		public virtual System.Boolean SiS_AutoSend {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_AutoSend", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_AutoSend;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_AutoSend", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_AutoSend = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027097 )]
		public virtual System.Boolean Use_BS3_6_Commands {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Use_BS3_6_Commands", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.Use_BS3_6_Commands;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Use_BS3_6_Commands", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.Use_BS3_6_Commands = value;
			}
		}
		public virtual System.String get_SiC_PunchingCodeNumbers( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingCodeNumbers", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingCodeNumbers( index );
			return res;
		}
		public virtual System.String get_SiC_PunchingSiS_IDs( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingSiS_IDs", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingSiS_IDs( index );
			return res;
		}
		public virtual System.String get_SiC_PunchingDates( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingDates", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingDates( index );
			return res;
		}
		public virtual System.String get_SiC_PunchingDaysOfWeek( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingDaysOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingDaysOfWeek( index );
			return res;
		}
		public virtual System.String get_SiC_PunchingWeekCounters( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingWeekCounters", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PunchingWeekCounters( index );
			return res;
		}
		public virtual System.Byte[] get_SiC_PunchingRecords( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PunchingRecords", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.get_SiC_PunchingRecords( index );
			return res;
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027091 )]
		public virtual System.String SiC_TriggerPunchTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TriggerPunchTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TriggerPunchTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027090 )]
		public virtual System.String SiC_TriggerPunchTimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TriggerPunchTimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TriggerPunchTimeSI = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027089 )]
		public virtual System.String SiC_TriggerPunchCodeNumber {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TriggerPunchCodeNumber;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TriggerPunchCodeNumber = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027088 )]
		public virtual System.String SiC_TriggerPunchDayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TriggerPunchDayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TriggerPunchDayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027087 )]
		public virtual System.String SiC_TriggerPunchWeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TriggerPunchWeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TriggerPunchWeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027086 )]
		public virtual System.String SiC_TriggerPunchMem {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchMem", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiC_TriggerPunchMem;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiC_TriggerPunchMem", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiC_TriggerPunchMem = value;
			}
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027085 )]
		public virtual System.Boolean SiS_ExtendedProtocol {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ExtendedProtocol", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_ExtendedProtocol;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ExtendedProtocol", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_ExtendedProtocol = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027084 )]
		public virtual System.Boolean SiS_CommProtocolActiv {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_CommProtocolActiv", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_CommProtocolActiv;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_CommProtocolActiv", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_CommProtocolActiv = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027083 )]
		public virtual System.Boolean SiS_Sprint4ms {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Sprint4ms", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_Sprint4ms;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_Sprint4ms", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_Sprint4ms = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027082 )]
		public virtual System.Boolean SiS_OnlyPassword {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_OnlyPassword", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_OnlyPassword;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_OnlyPassword", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_OnlyPassword = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027081 )]
		public virtual System.Boolean SiS_ReadOutCard {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ReadOutCard", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_ReadOutCard;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ReadOutCard", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_ReadOutCard = value;
			}
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027080 )]
		public virtual System.String SiS_PunchingCodeNumber {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingCodeNumber;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingCodeNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingCodeNumber = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027079 )]
		public virtual System.String SiS_ProductID {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ProductID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_ProductID;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_ProductID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_ProductID = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027078 )]
		public virtual System.String SiS_PunchingCardID {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingCardID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingCardID;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingCardID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingCardID = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027077 )]
		public virtual System.String SiS_PunchingDayOfWeek {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingDayOfWeek;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingDayOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingDayOfWeek = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027076 )]
		public virtual System.String SiS_PunchingWeekCounter {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingWeekCounter;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingWeekCounter", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingWeekCounter = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027075 )]
		public virtual System.String SiS_PunchingDate {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingDate;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingDate = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027074 )]
		public virtual System.String SiS_PunchingTime {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingTime;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingTime = value;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.Runtime.InteropServices.DispId( 1745027073 )]
		public virtual System.String SiS_PunchingTimeSI {
			get {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet );
				}
				return ocx.SiS_PunchingTimeSI;
			}
			set {
				if( this.ocx == null ) {
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SiS_PunchingTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet );
				}
				ocx.SiS_PunchingTimeSI = value;
			}
		}
		#endregion

		#region Event multicaster.
		public event __ZalriVia_ReceiveCompleteEventHandler ReceiveComplete;
		public event __ZalriVia_ErrorEventHandler Error;

		internal void RaiseOnReceiveComplete( object sender, __ZalriVia_ReceiveCompleteEvent e ) {
			if( ReceiveComplete != null ) ReceiveComplete( sender, e );
		}
		internal void RaiseOnError( object sender, __ZalriVia_ErrorEvent e ) {
			if( Error != null ) Error( sender, e );
		}
		#endregion
		#region Native methods
		public virtual System.String reConvertPrint( System.String sCopy ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "reConvertPrint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.reConvertPrint( sCopy );
			return res;
		}
		public virtual System.String ConvertPrint( System.String sCopy ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "ConvertPrint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.ConvertPrint( sCopy );
			return res;
		}
		public virtual System.String GetTimeSI( System.Int32 l_TimeSI ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetTimeSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.GetTimeSI( l_TimeSI );
			return res;
		}
		public virtual System.Int32 AddTimeSi( System.Int32 lVal1, System.Int32 lVal2 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "AddTimeSi", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Int32 res = ocx.AddTimeSi( lVal1, lVal2 );
			return res;
		}
		public virtual System.Int32 DifTimeSi( System.Int32 lVal1, System.Int32 lVal2 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "DifTimeSi", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Int32 res = ocx.DifTimeSi( lVal1, lVal2 );
			return res;
		}
		public virtual void AppendFile( System.String sFileName, System.String sOutLine ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "AppendFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { sFileName, sOutLine, "" };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "AppendFile" );
			methInfo.Invoke( ocx, paramsArray );
		}
		public virtual void AppendFile( System.String sFileName, System.String sOutLine, System.String sHeading ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "AppendFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.AppendFile( sFileName, sOutLine, sHeading );
		}
		public virtual void SendArray() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SendArray", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.SendArray();
		}
		public virtual void makeCommandArray( System.Int16 index, System.Byte byKZ, System.Byte byAdr1, System.Byte byAdr2 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "makeCommandArray", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { index, byKZ, byAdr1, byAdr2, ( System.Byte )0, System.Type.Missing };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "makeCommandArray" );
			methInfo.Invoke( ocx, paramsArray );
		}
		public virtual void makeCommandArray( System.Int16 index, System.Byte byKZ, System.Byte byAdr1, System.Byte byAdr2, System.Byte byAdr3, System.Object vZK ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "makeCommandArray", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.makeCommandArray( index, byKZ, byAdr1, byAdr2, byAdr3, vZK );
		}
		public virtual System.Byte[] makeSendArray( System.Object vZK ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "makeSendArray", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.makeSendArray( vZK );
			return res;
		}
		public virtual System.Boolean isNoPunch( System.Object vZK ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "isNoPunch", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Boolean res = ocx.isNoPunch( vZK );
			return res;
		}
		public virtual System.Boolean isAllBytes( System.Object vZK, System.Byte byVG ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "isAllBytes", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Boolean res = ocx.isAllBytes( vZK, byVG );
			return res;
		}
		public virtual System.String aGibSiSNr( System.Object vZK ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "aGibSiSNr", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.aGibSiSNr( vZK );
			return res;
		}

		public virtual void set_SiC_PunchingTimesSI( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingTimesSI", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingTimesSI( index, param0 );
		}

		public virtual void set_SiC_PunchingRecords( System.Int16 index, ref System.Byte[] param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingRecords", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingRecords( index, ref param0 );
		}
		public virtual System.String get_SiC_CourseValue( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_CourseValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_CourseValue( index );
			return res;
		}
		public virtual void set_SiC_CourseValue( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_CourseValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_CourseValue( index, param0 );
		}
		public virtual System.String get_SiC_PerformanceValue( System.Int16 index ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_SiC_PerformanceValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.get_SiC_PerformanceValue( index );
			return res;
		}
		public virtual void set_SiC_PerformanceValue( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PerformanceValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PerformanceValue( index, param0 );
		}
		public virtual void set_SiC_PunchingCodeNumbers( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingCodeNumbers", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingCodeNumbers( index, param0 );
		}
		public virtual void set_SiC_PunchingSiS_IDs( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingSiS_IDs", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingSiS_IDs( index, param0 );
		}
		public virtual void set_SiC_PunchingDates( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingDates", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingDates( index, param0 );
		}
		public virtual void set_SiC_PunchingDaysOfWeek( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingDaysOfWeek", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingDaysOfWeek( index, param0 );
		}
		public virtual void set_SiC_PunchingWeekCounters( System.Int16 index, System.String param0 ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "set_SiC_PunchingWeekCounters", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.set_SiC_PunchingWeekCounters( index, param0 );
		}
		#endregion
		#region SiInterfaceBtn menu
		public virtual System.Object Initialize( ref System.Object xCommPort, ref System.Object xBaudrate, ZalriVia.ms_Type xSprint, System.String xAutoSendBlocks ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Initialize", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { xCommPort, xBaudrate, xSprint, xAutoSendBlocks, ZalriVia.Set_Type.set_no };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "Initialize" );
			System.Object res = methInfo.Invoke( ocx, paramsArray );
			xCommPort = paramsArray[ 0 ];
			xBaudrate = paramsArray[ 1 ];
			return res;
		}

		public virtual System.Object Initialize( ref System.Object xCommPort, ref System.Object xBaudrate,
												ZalriVia.ms_Type xSprint, System.String xAutoSendBlocks, ZalriVia.Set_Type xTest ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Initialize", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.Initialize( ref xCommPort, ref xBaudrate, xSprint, xAutoSendBlocks, xTest );
			return res;
		}
		public virtual System.Object GetSiS_LastAdr_NewBoard() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetSiS_LastAdr_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetSiS_LastAdr_NewBoard();
			return res;
		}
		public virtual System.Object GetSiS_BackUp_NewBoard( System.Int32 lAdr, System.Byte byLength ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetSiS_BackUp_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetSiS_BackUp_NewBoard( lAdr, byLength );
			return res;
		}
		public virtual System.Object SetSiS_ExtendedProtocol_NewBoard( ZalriVia.Set_Type bySet ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetSiS_ExtendedProtocol_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetSiS_ExtendedProtocol_NewBoard( bySet );
			return res;
		}
		public virtual System.Object SetSiS_Baudrate( ZalriVia.Set_Baud bySet ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetSiS_Baudrate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetSiS_Baudrate( bySet );
			return res;
		}
		public virtual System.Object GetSiS_CPC() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetSiS_CPC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetSiS_CPC();
			return res;
		}
		public virtual System.Object GetMode() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetMode();
			return res;
		}
		public virtual System.Object SetModeDirect() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetModeDirect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetModeDirect();
			return res;
		}
		public virtual System.Object SetModeRemote() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetModeRemote", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetModeRemote();
			return res;
		}
		public virtual System.Object GetTime() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetTime();
			return res;
		}
		#endregion

		#region Menu 'Set current PC timer in SI-Station'
		public virtual System.Object SetTime() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetTime();
			return res;
		}
		public virtual System.Object SetPcTimeWithStation() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetPcTimeWithStation", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetPcTimeWithStation();
			return res;
		}
		#endregion

		public virtual System.Object SetSiS_OFF() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetSiS_OFF", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetSiS_OFF();
			return res;
		}

		public virtual void Read_SiC_CardX( ZalriVia.CardXCardRead_Type iBlocks ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Read_SiC_CardX", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.Read_SiC_CardX( iBlocks );
		}
		public virtual void Read_SiC_5() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Read_SiC_5", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.Read_SiC_5();
		}
		public virtual void Read_SiC_6( ZalriVia.Card6Read_Type iBlocks ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Read_SiC_6", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.Read_SiC_6( iBlocks );
		}

		public virtual void Clear_CardData() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Clear_CardData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			ocx.Clear_CardData();
		}
		public virtual System.Object Command( System.Object vCode ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Command", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { vCode, ZalriVia.Command_Type.SI_Standard };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "Command" );
			System.Object res = methInfo.Invoke( ocx, paramsArray );
			return res;
		}
		public virtual System.Object Command( System.Object vCode, ZalriVia.Command_Type xType ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Command", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.Command( vCode, xType );
			return res;
		}
		public virtual System.Object BeepIfCardReady() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "BeepIfCardReady", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.BeepIfCardReady();
			return res;
		}
		public virtual System.Object BeepIfStationReady( ref System.Object xCount ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "BeepIfStationReady", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.BeepIfStationReady( ref xCount );
			return res;
		}
		public virtual System.Object GetSiS_No_NewBoard() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetSiS_No_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetSiS_No_NewBoard();
			return res;
		}
		public virtual System.Object GetSiS_sdata_NewBoard() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "GetSiS_sdata_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.GetSiS_sdata_NewBoard();
			return res;
		}
		public virtual System.Object SetDefinedTime( ref System.Object xYear, ref System.Object xMonth, ref System.Object xDay, ref System.Object xHour, ref System.Object xMinute, ref System.Object xSecond ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "SetDefinedTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.SetDefinedTime( ref xYear, ref xMonth, ref xDay, ref xHour, ref xMinute, ref xSecond );
			return res;
		}
		public virtual System.Object Write_Si6() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Write_Si6", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "Write_Si6" );
			System.Object res = methInfo.Invoke( ocx, paramsArray );
			return res;
		}
		public virtual System.Object Write_Si6( ref System.Object xStartNo, ref System.Object xClass, ref System.Object xSurName, ref System.Object xFirstName, ref System.Object xCountry, ref System.Object xClub, ref System.Object xUserID, ref System.Object xMobilePhoneNo, ref System.Object xEmail, ref System.Object xZip, ref System.Object xCity, ref System.Object xStreet, ref System.Object xSex, ref System.Object xDayOfBirth ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Write_Si6", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.Write_Si6( ref xStartNo, ref xClass, ref xSurName, ref xFirstName, ref xCountry, ref xClub, ref xUserID, ref xMobilePhoneNo, ref xEmail, ref xZip, ref xCity, ref xStreet, ref xSex, ref xDayOfBirth );
			return res;
		}
		public virtual System.Object Clear_SiCard_NewBoard() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Clear_SiCard_NewBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.Clear_SiCard_NewBoard();
			return res;
		}
		public virtual System.Object Write_SiCardX() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Write_SiCardX", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "Write_SiCardX" );
			System.Object res = methInfo.Invoke( ocx, paramsArray );
			return res;
		}
		public virtual System.Object Write_SiCardX( ref System.Object xSurName, ref System.Object xFirstName, ref System.Object xCountry, ref System.Object xClub, ref System.Object xMobilePhoneNo, ref System.Object xEmail, ref System.Object xZip, ref System.Object xCity, ref System.Object xStreet, ref System.Object xSex, ref System.Object xYearOfBirth ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Write_SiCardX", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.Write_SiCardX( ref xSurName, ref xFirstName, ref xCountry, ref xClub, ref xMobilePhoneNo, ref xEmail, ref xZip, ref xCity, ref xStreet, ref xSex, ref xYearOfBirth );
			return res;
		}
		public virtual System.Object Write_SiCardX_Bonus( System.Byte indexYear, System.Int32 lCourseVal, System.Int32 lPerformanceVal ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "Write_SiCardX_Bonus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object res = ocx.Write_SiCardX_Bonus( indexYear, lCourseVal, lPerformanceVal );
			return res;
		}

		public virtual System.String zeit( System.String sSecTime ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "zeit", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { sSecTime, ( System.Int16 )0 };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "zeit" );
			System.String res = ( System.String )methInfo.Invoke( ocx, paramsArray );
			return res;
		}
		public virtual System.String zeit( System.String sSecTime, System.Int16 iDec ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "zeit", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.zeit( sSecTime, iDec );
			return res;
		}

		public virtual System.String ViewHex( ref System.Object xBinary ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "ViewHex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Object[] paramsArray = new System.Object[] { xBinary, System.Type.Missing };
			System.Type type = typeof( ZalriVia._ZalriVia );
			System.Reflection.MethodInfo methInfo = type.GetMethod( "ViewHex" );
			System.String res = ( System.String )methInfo.Invoke( ocx, paramsArray );
			xBinary = paramsArray[ 0 ];
			return res;
		}
		public virtual System.String ViewHex( ref System.Object xBinary, System.Object xDelimiter ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "ViewHex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.String res = ocx.ViewHex( ref xBinary, xDelimiter );
			return res;
		}

		public virtual decimal BinToNum( System.Object vZK ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "BinToNum", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			decimal res = ocx.BinToNum( vZK );
			return res;
		}
		public virtual System.Byte[] NumToBin( System.Object vNumber, System.Byte xLen ) {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "NumToBin", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.NumToBin( vNumber, xLen );
			return res;
		}

		public virtual System.Byte[] get_AES_Input() {
			if( this.ocx == null ) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException( "get_AES_Input", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke );
			}
			System.Byte[] res = ocx.AES_Input;
			return res;
		}

		protected override void CreateSink() {
			// Create a new instance of the EventMulticaster class to route events from the control.
			try {
				eventMulticaster = new AxZalriViaEventMulticaster( this );
				// Create a connection point, and connect it to the control.
				cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie( this.ocx, eventMulticaster, typeof( ZalriVia.__ZalriVia ) );
			} catch( System.Exception ) {
			}
		}
		protected override void DetachSink() {
			try {
				cookie.Disconnect( );
			} catch(System.Exception) {
			}
		}
		protected override void AttachInterfaces() {
			try {
				ocx = ( ZalriVia._ZalriVia )this.GetOcx( );
			} catch( System.Exception ) {
			}
		}

		private ZalriVia._ZalriVia ocx = null;
		private AxZalriViaEventMulticaster eventMulticaster = null;
		private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
	}
}
