// Stand-in for PlayMaker's PlayMakerFSM component (headless; see README): the state machine's
// graph is scene data, so the host registers the reactions to events on Fsm.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	private Fsm mFsm = new Fsm();
	private FsmVariables mVariables = new FsmVariables();

	public Fsm Fsm
	{
		get { return mFsm; }
	}

	public FsmVariables FsmVariables
	{
		get { return mVariables; }
		set { mVariables = value; }
	}

	public void SendEvent(string eventName)
	{
		mFsm.Event(eventName);
	}

	// A copy made by Instantiate gets its own machine and variables.
	internal override void OnCloned()
	{
		mFsm = mFsm.Copy();
		mVariables = mVariables.Copy();
	}
}
