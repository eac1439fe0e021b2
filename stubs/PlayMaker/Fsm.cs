// Stand-in for PlayMaker's HutongGames.PlayMaker.Fsm (headless; see README): records the events
// sent to the state machine and runs the reactions the host registered for them.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public bool ShowStateLabel = true;
		public List<string> EventLog = new List<string>();

		private Dictionary<string, List<Action>> mReactions = new Dictionary<string, List<Action>>();

		public void On(string eventName, Action reaction)
		{
			List<Action> reactions;
			if (!mReactions.TryGetValue(eventName, out reactions))
			{
				reactions = new List<Action>();
				mReactions[eventName] = reactions;
			}
			reactions.Add(reaction);
		}

		internal Fsm Copy()
		{
			Fsm copy = new Fsm();
			copy.ShowStateLabel = ShowStateLabel;
			copy.EventLog = new List<string>(EventLog);
			foreach (KeyValuePair<string, List<Action>> pair in mReactions)
			{
				copy.mReactions[pair.Key] = new List<Action>(pair.Value);
			}
			return copy;
		}

		public void Event(string eventName)
		{
			EventLog.Add(eventName);
			List<Action> reactions;
			if (mReactions.TryGetValue(eventName, out reactions))
			{
				foreach (Action reaction in reactions.ToArray())
				{
					reaction();
				}
			}
		}
	}
}
