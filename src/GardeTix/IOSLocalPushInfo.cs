/*
 * Describes an iOS local notification as flat fields. ToJsonString adds each property to the
 * message map, writing enums and the hour and minute as their integer text, then lets
 * PlatformInfoBase serialize the map. Unlike the App Store info classes, this class sets no
 * channel or message ID.
 */
namespace GardeTix
{
	public class IOSLocalPushInfo : PlatformInfoBase
	{
		public IOSLocalPushInfo() : base(){}

		public string pushId { get; set; }
		public string pushTitle { get; set; }
		public string pushSubtitle { get; set; }
		public string pushContext { get; set; }
		public ELocalPushTriggerType pushTrigger { get; set; }
		public ELocalPushRepeat pushRepeat { get; set; }
		public string pushTimeInterval { get; set; }
		public ELocalPushWeekDay pushWeekDay { get; set; }
		public int pushHour { get; set; }
		public int pushMinute { get; set; }
		
		public override string ToJsonString()
		{
			AddMessage("pushId", pushId);
			AddMessage("pushTitle", pushTitle);
			AddMessage("pushSubtitle", pushSubtitle);
			AddMessage("pushContext", pushContext);
			AddMessage("pushTrigger", ((int) pushTrigger).ToString());
			AddMessage("pushRepeat", ((int) pushRepeat).ToString());
			AddMessage("pushTimeInterval", pushTimeInterval);
			AddMessage("pushWeekDay", ((int) pushWeekDay).ToString());
			AddMessage("pushHour", pushHour.ToString());
			AddMessage("pushMinute", pushMinute.ToString());
			return base.ToJsonString();
		}
	}
}
