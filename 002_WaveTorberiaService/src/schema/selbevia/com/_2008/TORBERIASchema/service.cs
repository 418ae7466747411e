/*
 * Defines XML message classes in the TORBERIASchema namespace. One is a camera-position response
 * that carries a timestamp, a server address and camera and preset identifiers. The other is a
 * record request that names a camera, an action and a duration. Both classes have a parameterless
 * constructor for XmlSerializer and a constructor that fills every field.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.Management;
using System.Security.Principal;
using System.ServiceProcess;
using System.Timers;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;
using schema.selbevia.com._2008.TORBERIASchema;
using WaveVMSApi;

namespace schema.selbevia.com._2008.TORBERIASchema
{
	/// <summary>
	/// Serialized by XmlSerializer under the TORBERIASchema namespace, with elements written in their
	/// Order values.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Xml.Serialization.XmlRoot(ElementName="ChangeCameraPositionResponse", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
	public  class ChangeCameraPositionResponse
	{
		
		
		/// <summary>
		/// This field is not serialized directly, and timestampString writes it in its place.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public System.DateTime timestamp;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
		public string serveraddr;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
		public string cameraid;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
		public string cameraname;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=4)]
		public string presetid;
		
		/// <summary>
		/// This property is emitted as the timestamp element and comes first in order. The getter
		/// writes the sortable "s" pattern (year-month-dayThour:minute:second) and appends Z
		/// without converting, so the DateTime is written as given.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(ElementName="timestamp", Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
		public string timestampString {
			get {
				return this.timestamp.ToString("s")+"Z";
			}
			// The empty setter lets XmlSerializer treat the property as read/write so that it is
			// serialized. On deserialization the incoming value is dropped, and timestamp keeps
			// its default.
			set {
			}
		}
		
		/// <summary>
		/// XmlSerializer needs this constructor because it creates instances without arguments.
		/// </summary>
		public ChangeCameraPositionResponse() {
		}
		
		public ChangeCameraPositionResponse(System.DateTime timestamp, string serveraddr, string cameraid, string cameraname, string presetid) {
			this.timestamp = timestamp;
			this.serveraddr = serveraddr;
			this.cameraid = cameraid;
			this.cameraname = cameraname;
			this.presetid = presetid;
		}
	}
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Xml.Serialization.XmlRoot(ElementName="RecordRequest", Namespace="http://schema.selbevia.com/2008/TORBERIASchema")]
	public  class RecordRequest
	{
		
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=0)]
		public string cameraid;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=1)]
		public string cameraname;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=2)]
		public RecordActionCode action;
		
		/// <summary>
		/// The value is held as a string, because XmlSerializer maps the duration data type to
		/// string. The text is carried as given in xs:duration form, not as a TimeSpan.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="duration", Namespace="http://schema.selbevia.com/2008/TORBERIASchema", Order=3)]
		public string duration;
		
		public RecordRequest() {
		}
		
		public RecordRequest(string cameraid, string cameraname, RecordActionCode action, string duration) {
			this.cameraid = cameraid;
			this.cameraname = cameraname;
			this.action = action;
			this.duration = duration;
		}
	}
}
