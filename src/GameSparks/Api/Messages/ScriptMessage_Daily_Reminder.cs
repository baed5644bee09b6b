/*
 * Wraps a script message's GSData; the static constructor registers Create in GSMessage.handlers
 * under ".ScriptMessage_Daily_Reminder", and NotifyListeners hands the message to Listener.
 */
using GameSparks.Api.Messages;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
	public class ScriptMessage_Daily_Reminder : ScriptMessage
	{
		public ScriptMessage_Daily_Reminder (GSData data) : base(data)
		{
		}
		
		static ScriptMessage_Daily_Reminder ()
		{
			GSMessage.handlers.Add (".ScriptMessage_Daily_Reminder", Create);
		}
		
		static ScriptMessage_Daily_Reminder Create (GSData data)
		{
			ScriptMessage_Daily_Reminder message = new ScriptMessage_Daily_Reminder (data);
			return message;
		}
		
		public static System.Action<ScriptMessage_Daily_Reminder> Listener;
		
		public override void NotifyListeners ()
		{
			// Listener is static, so one delegate serves every instance; when none is assigned,
			// nothing is invoked.
			if (Listener != null) {
				Listener (this);
			}
		}
	}
}
