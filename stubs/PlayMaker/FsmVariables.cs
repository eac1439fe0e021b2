// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmVariables and its named variables (headless;
// see README): the variables the host declares for a state machine.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Only int, string, bool and GameObject variables are held here, while PlayMaker's
	/// FsmVariables also has float, vector, colour and other kinds of variable.
	/// </summary>
	public class FsmVariables
	{
		public FsmInt[] IntVariables { get; set; } = new FsmInt[0];
		public FsmString[] StringVariables { get; set; } = new FsmString[0];
		public FsmBool[] BoolVariables { get; set; } = new FsmBool[0];
		public FsmGameObject[] GameObjectVariables { get; set; } = new FsmGameObject[0];

		internal FsmVariables Copy()
		{
			FsmVariables copy = new FsmVariables();
			copy.IntVariables = Array.ConvertAll(IntVariables, item => new FsmInt(item.Name) { Value = item.Value });
			copy.StringVariables = Array.ConvertAll(StringVariables, item => new FsmString(item.Name) { Value = item.Value });
			copy.BoolVariables = Array.ConvertAll(BoolVariables, item => new FsmBool(item.Name) { Value = item.Value });
			copy.GameObjectVariables = Array.ConvertAll(GameObjectVariables, item => new FsmGameObject(item.Name) { Value = item.Value });
			return copy;
		}
	}

	public class FsmInt
	{
		public string Name;
		public int Value;

		public FsmInt(string name)
		{
			Name = name;
		}
	}

	public class FsmString
	{
		public string Name;
		public string Value = string.Empty;

		public FsmString(string name)
		{
			Name = name;
		}
	}

	public class FsmBool
	{
		public string Name;
		public bool Value;

		public FsmBool(string name)
		{
			Name = name;
		}
	}

	public class FsmGameObject
	{
		public string Name;
		public GameObject Value;

		public FsmGameObject(string name)
		{
			Name = name;
		}
	}
}
