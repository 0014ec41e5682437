/*
 * Defines the message types that carry live competition data: people with their category, course,
 * club, card and results, and the changes made to them. Every class is a plain property bag marked
 * for both protobuf-net and the .NET data contract serializer, with each field's tag number equal
 * to its DataMember Order, so both formats see the fields in the same sequence.
 * LiveManagerPersonResult is the shared building block: a full person record, a new result and a
 * category or course change each hold a list of them. The change messages (new result, modify, new
 * competitor, split time, start time change) name the person only by PersonId, so a receiver has
 * to match that id to a person it already holds. There is no logic here beyond storing values;
 * callers fill the properties and pass the object to a serializer.
 */
using System;
using System.Collections.Generic;

namespace ObriRioLive.Web.LiveManagerClasses {

  /// <summary>
  /// Full record of one person, with identity, entry data and any results so far. Tags 1 to 8 are
  /// required and always written; tags 9 to 13 are optional and left out of the protobuf stream
  /// when they hold their default. Tag numbers are the wire identity of each field, so changing or
  /// reusing one breaks readers that hold the old contract.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerPerson")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerPerson")]
  public class LiveManagerPerson : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Identifier that the other messages in this file use, through their own PersonId, to point
    /// back at this person.
    /// </summary>
    private int _PersonId;
    /// <summary>
    /// TwosComplement is the plain int32 varint encoding, the same one a .proto int32 field uses,
    /// so other protobuf implementations read the value with no zigzag step.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonId", Order=1, IsRequired=true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    /// <summary>
    /// Required: protobuf-net writes it on every serialize, and DataContractSerializer rejects XML
    /// that lacks the element.
    /// </summary>
    private string _CategoryName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"CategoryName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"CategoryName", Order=2, IsRequired=true)]
    public string CategoryName
    {
      get { return _CategoryName; }
      set { _CategoryName = value; }
    }

    private string _CourseName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CourseName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"CourseName", Order=3, IsRequired=true)]
    public string CourseName
    {
      get { return _CourseName; }
      set { _CourseName = value; }
    }

    private string _PersonName;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"PersonName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonName", Order=4, IsRequired=true)]
    public string PersonName
    {
      get { return _PersonName; }
      set { _PersonName = value; }
    }

    private string _ClubName;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"ClubName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"ClubName", Order=5, IsRequired=true)]
    public string ClubName
    {
      get { return _ClubName; }
      set { _ClubName = value; }
    }

    private int _Card;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"Card", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"Card", Order=6, IsRequired=true)]
    public int Card
    {
      get { return _Card; }
      set { _Card = value; }
    }

    private int _CompNo;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"CompNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"CompNo", Order=7, IsRequired=true)]
    public int CompNo
    {
      get { return _CompNo; }
      set { _CompNo = value; }
    }

    /// <summary>
    /// Kept as text rather than a time type; nothing in this class checks or parses its format.
    /// </summary>
    private string _StartTime;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"StartTime", Order=8, IsRequired=true)]
    public string StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }

    /// <summary>
    /// No initializer, but an int field starts at 0 anyway, which matches the DefaultValue below.
    /// That match matters: protobuf-net skips writing a value equal to DefaultValue, so a reader
    /// has to land on the same value on its own when the field is absent.
    /// </summary>
    private int _LicenseNo;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"LicenseNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"LicenseNo", Order=9, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int LicenseNo
    {
      get { return _LicenseNo; }
      set { _LicenseNo = value; }
    }

    /// <summary>
    /// Optional here, unlike the required CheckingStatus in LiveManagerNewResult. A status of 0 is
    /// not written, and the receiver sees 0 again because the initializer and DefaultValue agree.
    /// </summary>
    private int _CheckingStatus = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"CheckingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"CheckingStatus", Order=10, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int CheckingStatus
    {
      get { return _CheckingStatus; }
      set { _CheckingStatus = value; }
    }

    /// <summary>
    /// Plain int with no unit fixed in this class. A value of 0 is left off the wire, so a reader
    /// cannot tell a zero time from a field that was never sent.
    /// </summary>
    private int _ResultTime = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"ResultTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"ResultTime", Order=11, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int ResultTime
    {
      get { return _ResultTime; }
      set { _ResultTime = value; }
    }

    /// <summary>
    /// Like the other optional ints, 0 is dropped when written and restored by the initializer when
    /// read.
    /// </summary>
    private int _PenaltyCount = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"PenaltyCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PenaltyCount", Order=12, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int PenaltyCount
    {
      get { return _PenaltyCount; }
      set { _PenaltyCount = value; }
    }

    /// <summary>
    /// Optional flag: false is the default and is not written, so only true costs space on the
    /// wire.
    /// </summary>
    private bool _Outsider = default(bool);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"Outsider", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"Outsider", Order=13, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(bool))]
    public bool Outsider
    {
      get { return _Outsider; }
      set { _Outsider = value; }
    }

    /// <summary>
    /// The list is created here and exposed with no setter. Serializers and callers therefore add
    /// items to this one instance instead of replacing it, and the getter never returns null for an
    /// object built with its constructor.
    /// </summary>
    private readonly List<LiveManagerPersonResult> _Results = new List<LiveManagerPersonResult>();
    /// <summary>
    /// Repeated field: each LiveManagerPersonResult is written as its own tag-14 entry in list
    /// order, and an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(14, Name=@"Results", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"Results", Order=14, IsRequired=false)]
    public List<LiveManagerPersonResult> Results
    {
      get { return _Results; }
    }

    /// <summary>
    /// Holds fields whose tag numbers this class does not know, so data from a sender with a wider
    /// contract survives being read and written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Extensible.GetExtensionObject creates the store on the first call that asks for it. A call
    /// with createIfMissing false returns whatever the field already holds and allocates nothing.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One timing entry: a control point name and a time, both required. The same type fills the
  /// Results lists of LiveManagerPerson and LiveManagerNewResult and the NewResults list of
  /// LiveManagerCategoryOrCourseChange.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerPersonResult")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerPersonResult")]
  public class LiveManagerPersonResult : global::ProtoBuf.IExtensible
  {
    private string _ControlpointName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ControlpointName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"ControlpointName", Order=1, IsRequired=true)]
    public string ControlpointName
    {
      get { return _ControlpointName; }
      set { _ControlpointName = value; }
    }

    /// <summary>
    /// Required int, so 0 is written too; the unit is not fixed here, as with ResultTime.
    /// </summary>
    private int _Time;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"Time", Order=2, IsRequired=true)]
    public int Time
    {
      get { return _Time; }
      set { _Time = value; }
    }

    /// <summary>
    /// Unknown-field store for this message; it works the same way as in LiveManagerPerson.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }


  /// <summary>
  /// Result update for one person, found by PersonId, carrying the result-related fields of
  /// LiveManagerPerson. Its tag numbers (1 to 5) differ from the matching fields in
  /// LiveManagerPerson, so one message type cannot be read as the other.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerNewResult")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerNewResult")]
  public class LiveManagerNewResult : global::ProtoBuf.IExtensible
  {
    private int _PersonId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonId", Order=1, IsRequired=true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    /// <summary>
    /// Required here, so a 0 status is always written, not dropped as it would be in
    /// LiveManagerPerson.
    /// </summary>
    private int _CheckingStatus;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"CheckingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"CheckingStatus", Order=2, IsRequired=true)]
    public int CheckingStatus
    {
      get { return _CheckingStatus; }
      set { _CheckingStatus = value; }
    }

    /// <summary>
    /// Required as well: a result of 0 still goes on the wire and, unlike in LiveManagerPerson, is
    /// never left out.
    /// </summary>
    private int _ResultTime;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"ResultTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"ResultTime", Order=3, IsRequired=true)]
    public int ResultTime
    {
      get { return _ResultTime; }
      set { _ResultTime = value; }
    }

    /// <summary>
    /// The only optional field of this message. 0 is omitted and comes back as 0 through the
    /// initializer.
    /// </summary>
    private int _PenaltyCount = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PenaltyCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PenaltyCount", Order=4, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int PenaltyCount
    {
      get { return _PenaltyCount; }
      set { _PenaltyCount = value; }
    }

    /// <summary>
    /// Same get-only list pattern as LiveManagerPerson.Results; entries are appended as tag-5
    /// items.
    /// </summary>
    private readonly List<LiveManagerPersonResult> _Results = new List<LiveManagerPersonResult>();
    [global::ProtoBuf.ProtoMember(5, Name=@"Results", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"Results", Order=5, IsRequired=false)]
    public List<LiveManagerPersonResult> Results
    {
      get { return _Results; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Replacement entry data for an existing person: name, club, card, number, start time and the
  /// two optional fields. It has no category, course, status or result fields; those travel in
  /// other messages.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerCompetitorModify")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerCompetitorModify")]
  public class LiveManagerCompetitorModify : global::ProtoBuf.IExtensible
  {
    private int _PersonId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonId", Order=1, IsRequired=true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    private string _PersonName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PersonName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonName", Order=2, IsRequired=true)]
    public string PersonName
    {
      get { return _PersonName; }
      set { _PersonName = value; }
    }

    private string _ClubName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"ClubName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"ClubName", Order=3, IsRequired=true)]
    public string ClubName
    {
      get { return _ClubName; }
      set { _ClubName = value; }
    }

    /// <summary>
    /// Required int, so a card number of 0 is sent as is, not omitted.
    /// </summary>
    private int _Card;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Card", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"Card", Order=4, IsRequired=true)]
    public int Card
    {
      get { return _Card; }
      set { _Card = value; }
    }

    private int _CompNo;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"CompNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"CompNo", Order=5, IsRequired=true)]
    public int CompNo
    {
      get { return _CompNo; }
      set { _CompNo = value; }
    }

    /// <summary>
    /// Text, as in LiveManagerPerson; its format is not checked here.
    /// </summary>
    private string _StartTime;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"StartTime", Order=6, IsRequired=true)]
    public string StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }

    /// <summary>
    /// Optional. With no initializer the field still starts at 0, matching DefaultValue, so a 0
    /// licence number is dropped and restored.
    /// </summary>
    private int _LicenseNo;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LicenseNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"LicenseNo", Order=7, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int LicenseNo
    {
      get { return _LicenseNo; }
      set { _LicenseNo = value; }
    }

    /// <summary>
    /// Optional flag, written only when true.
    /// </summary>
    private bool _Outsider = default(bool);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Outsider", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"Outsider", Order=8, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(bool))]
    public bool Outsider
    {
      get { return _Outsider; }
      set { _Outsider = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Entry data for a person being added. Tags 1 to 8 match LiveManagerCompetitorModify field for
  /// field, and the required category and course names follow at tags 9 and 10. This is not the
  /// order LiveManagerPerson uses, where they sit at 2 and 3.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerNewCompetitor")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerNewCompetitor")]
  public class LiveManagerNewCompetitor : global::ProtoBuf.IExtensible
  {
    private int _PersonId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name = @"PersonId", Order = 1, IsRequired = true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    private string _PersonName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PersonName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name = @"PersonName", Order = 2, IsRequired = true)]
    public string PersonName
    {
      get { return _PersonName; }
      set { _PersonName = value; }
    }

    private string _ClubName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"ClubName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name = @"ClubName", Order = 3, IsRequired = true)]
    public string ClubName
    {
      get { return _ClubName; }
      set { _ClubName = value; }
    }

    private int _Card;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Card", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name = @"Card", Order = 4, IsRequired = true)]
    public int Card
    {
      get { return _Card; }
      set { _Card = value; }
    }

    private int _CompNo;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"CompNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name = @"CompNo", Order = 5, IsRequired = true)]
    public int CompNo
    {
      get { return _CompNo; }
      set { _CompNo = value; }
    }

    private string _StartTime;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name = @"StartTime", Order = 6, IsRequired = true)]
    public string StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }

    /// <summary>
    /// Optional with default 0, like the other LicenseNo fields.
    /// </summary>
    private int _LicenseNo;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LicenseNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name = @"LicenseNo", Order = 7, IsRequired = false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int LicenseNo
    {
      get { return _LicenseNo; }
      set { _LicenseNo = value; }
    }

    private bool _Outsider = default(bool);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Outsider", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name = @"Outsider", Order = 8, IsRequired = false)]
    [System.ComponentModel.DefaultValue(default(bool))]
    public bool Outsider
    {
      get { return _Outsider; }
      set { _Outsider = value; }
    }

    /// <summary>
    /// Required, and numbered 9 here against 2 in LiveManagerPerson. Code that copies between the
    /// two types has to go by property name, not tag number.
    /// </summary>
    private string _CategoryName;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"CategoryName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name = @"CategoryName", Order = 9, IsRequired = true)]
    public string CategoryName
    {
      get { return _CategoryName; }
      set { _CategoryName = value; }
    }

    /// <summary>
    /// Required, tag 10; this sits at 3 in LiveManagerPerson.
    /// </summary>
    private string _CourseName;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"CourseName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name = @"CourseName", Order = 10, IsRequired = true)]
    public string CourseName
    {
      get { return _CourseName; }
      set { _CourseName = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Change record for one person, where every field after PersonId is optional. A field at its
  /// default (empty string, 0 or an empty list) is not written and reads back as that same default,
  /// so the receiver only sees values that differ from it.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerCategoryOrCourseChange")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerCategoryOrCourseChange")]
  public class LiveManagerCategoryOrCourseChange : global::ProtoBuf.IExtensible
  {
    private int _PersonId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonId", Order=1, IsRequired=true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    /// <summary>
    /// Initializer and DefaultValue are both the empty string. Setting "" sends nothing, and the
    /// receiver gets "" from the initializer. So "" cannot be told apart from "category not sent".
    /// </summary>
    private string _NewCategoryName = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NewCategoryName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"NewCategoryName", Order=2, IsRequired=false)]
    [System.ComponentModel.DefaultValue("")]
    public string NewCategoryName
    {
      get { return _NewCategoryName; }
      set { _NewCategoryName = value; }
    }

    /// <summary>
    /// Same empty-string default rule as NewCategoryName.
    /// </summary>
    private string _NewCourseName = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"NewCourseName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"NewCourseName", Order=3, IsRequired=false)]
    [System.ComponentModel.DefaultValue("")]
    public string NewCourseName
    {
      get { return _NewCourseName; }
      set { _NewCourseName = value; }
    }

    /// <summary>
    /// 0 is the default here, so a change to status 0 is not written and reads back as 0 anyway.
    /// </summary>
    private int _NewCheckingStatus = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NewCheckingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"NewCheckingStatus", Order=4, IsRequired=false)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int NewCheckingStatus
    {
      get { return _NewCheckingStatus; }
      set { _NewCheckingStatus = value; }
    }

    /// <summary>
    /// Get-only list like the other Results lists; with no items, nothing is written for tag 5.
    /// </summary>
    private readonly List<LiveManagerPersonResult> _NewResults = new List<LiveManagerPersonResult>();
    [global::ProtoBuf.ProtoMember(5, Name=@"NewResults", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"NewResults", Order=5, IsRequired=false)]
    public List<LiveManagerPersonResult> NewResults
    {
      get { return _NewResults; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// One split time for one person. All three fields are required ints, so zeros are written as
  /// well.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerNewSplitTime")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerNewSplitTime")]
  public class LiveManagerNewSplitTime : global::ProtoBuf.IExtensible
  {
    private int _PersonId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonId", Order=1, IsRequired=true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    /// <summary>
    /// Identifies the split point by a number, not by name as
    /// LiveManagerPersonResult.ControlpointName does. The two are not linked anywhere in this file.
    /// </summary>
    private int _SplitPointOrderNumber;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"SplitPointOrderNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"SplitPointOrderNumber", Order=2, IsRequired=true)]
    public int SplitPointOrderNumber
    {
      get { return _SplitPointOrderNumber; }
      set { _SplitPointOrderNumber = value; }
    }

    /// <summary>
    /// Int time; as with the other time fields, the unit is not fixed in this class.
    /// </summary>
    private int _SplitTime;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"SplitTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"SplitTime", Order=3, IsRequired=true)]
    public int SplitTime
    {
      get { return _SplitTime; }
      set { _SplitTime = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Shift of one person's start time. The size is in ChangeSeconds and the direction is in the
  /// separate Forward flag.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerStartTimeChange")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerStartTimeChange")]
  public class LiveManagerStartTimeChange : global::ProtoBuf.IExtensible
  {
    private int _PersonId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PersonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"PersonId", Order=1, IsRequired=true)]
    public int PersonId
    {
      get { return _PersonId; }
      set { _PersonId = value; }
    }

    /// <summary>
    /// Required int, written even when 0. Nothing here limits its sign or range; the shift
    /// direction lives in Forward.
    /// </summary>
    private int _ChangeSeconds;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ChangeSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [System.Runtime.Serialization.DataMember(Name=@"ChangeSeconds", Order=2, IsRequired=true)]
    public int ChangeSeconds
    {
      get { return _ChangeSeconds; }
      set { _ChangeSeconds = value; }
    }

    /// <summary>
    /// Required bool, so false is written explicitly and is not left out as an optional false would
    /// be.
    /// </summary>
    private bool _Forward;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Forward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"Forward", Order=3, IsRequired=true)]
    public bool Forward
    {
      get { return _Forward; }
      set { _Forward = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wraps one required free-text message with no person link, so it is not tied to any record in
  /// the other messages.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"LiveManagerNotificationMessage")]
  [System.Runtime.Serialization.DataContract(Name=@"LiveManagerNotificationMessage")]
  public class LiveManagerNotificationMessage : global::ProtoBuf.IExtensible
  {
    private string _NotificationMessage;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"NotificationMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"NotificationMessage", Order=1, IsRequired=true)]
    public string NotificationMessage
    {
      get { return _NotificationMessage; }
      set { _NotificationMessage = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Describes one document by hash, caption, filename and type, plus an optional short
  /// description. It holds no document content.
  /// </summary>
  [System.Serializable()]
  [global::ProtoBuf.ProtoContract(Name=@"DocumentMetaData")]
  [System.Runtime.Serialization.DataContract(Name=@"DocumentMetaData")]
  public class DocumentMetaData : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Stored as a string; nothing in this class computes or checks it against a file.
    /// </summary>
    private string _Md5;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Md5", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"Md5", Order=1, IsRequired=true)]
    public string Md5
    {
      get { return _Md5; }
      set { _Md5 = value; }
    }

    private string _DocumentCaption;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"DocumentCaption", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"DocumentCaption", Order=2, IsRequired=true)]
    public string DocumentCaption
    {
      get { return _DocumentCaption; }
      set { _DocumentCaption = value; }
    }

    private string _DocumentFilename;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"DocumentFilename", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"DocumentFilename", Order=3, IsRequired=true)]
    public string DocumentFilename
    {
      get { return _DocumentFilename; }
      set { _DocumentFilename = value; }
    }

    /// <summary>
    /// Free text; no set of allowed values is enforced here.
    /// </summary>
    private string _DocumentType;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"DocumentType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"DocumentType", Order=4, IsRequired=true)]
    public string DocumentType
    {
      get { return _DocumentType; }
      set { _DocumentType = value; }
    }

    /// <summary>
    /// The only optional field here. Its "" default means an empty description is not sent and
    /// reads back as "" through the initializer.
    /// </summary>
    private string _ShortDescription = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ShortDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [System.Runtime.Serialization.DataMember(Name=@"ShortDescription", Order=5, IsRequired=false)]
    [System.ComponentModel.DefaultValue("")]
    public string ShortDescription
    {
      get { return _ShortDescription; }
      set { _ShortDescription = value; }
    }

    /// <summary>
    /// Keeps fields with unknown tags, as in the other messages.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
