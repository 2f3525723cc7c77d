/*
 * Tests that call the game's classes directly, without booting the Player. They cover keyed value
 * playback with pause and stop, a four-point curve, skill cool time, combo and gauge formulas,
 * cutscene save and load, and wide-character name length. Each test builds its own objects, so no
 * state is shared between tests.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Logs callbacks as strings in arrival order: "one" plus the index for each reported segment,
	/// and "done" on completion.
	/// </summary>
	private class Recorder : Transformer_Callback
	{
		public List<string> calls = new List<string>();
		public override void OnOneEventDone(int index, TransformerEvent eventValue) { calls.Add("one" + index); }
		public override void OnCompleteEventDone(TransformerEvent eventValue) { calls.Add("done"); }
	}

	[Fact]
	public void TransformerRunsThroughItsKeysOnAbsoluteTimesAndReportsEachSegment()
	{
		Transformer_Scalar scalar = new Transformer_Scalar(0);
		Recorder recorder = new Recorder();
		// Starting from 0, the keys reach 10 at time 1 and 30 at time 3. After 0.5 s, linear
		// playback gives 0.5 × 10 = 5.
		scalar.AddEvent(new TransformerEvent_Scalar(1, 10));
		scalar.AddEvent(new TransformerEvent_Scalar(3, 30));
		scalar.SetCallback(recorder);
		scalar.OnPlay();
		scalar.Update(0.5f);
		Assert.Equal(5, scalar.GetCurScalar(), 3);
		scalar.OnPause();
		// While paused, ten seconds of updates leave the value at 5, so paused time is not counted
		// toward the keys.
		scalar.Update(10);
		Assert.Equal(5, scalar.GetCurScalar(), 3);
		scalar.OnPlay();
		// This brings time to 0.5 + 1.5 = 2, halfway between 10 and 30, which gives 20.
		scalar.Update(1.5f);
		Assert.Equal(20, scalar.GetCurScalar(), 3);
		Assert.Equal(new[] { "one1", "one2" }, recorder.calls);
		scalar.Update(1);
		Assert.Equal(30, scalar.GetCurScalar(), 3);
		Assert.Equal(new[] { "one1", "one2", "done" }, recorder.calls);
		Assert.Equal(eTransformerState.eTransformerState_Complete, scalar.GetState());
		// Stopping returns the value to the start value passed to the constructor.
		scalar.OnStop();
		Assert.Equal(0, scalar.GetCurScalar(), 3);
	}

	[Fact]
	public void BezierPathStartsAndEndsOnItsPointsAndBendsTowardItsControllers()
	{
		// The path runs from zero through the controllers (0,4) and (4,4) to (4,0), which is
		// reached at time 2. At time 1 the curve parameter is 0.5, so each point is weighted 1/8,
		// 3/8, 3/8, 1/8: x = 1.5 + 0.5 = 2 and y = 1.5 + 1.5 = 3.
		Transformer_Bazier4 bezier = new Transformer_Bazier4(Vector3.zero);
		bezier.AddEvent(new TransformerEvent_Scalar3(0, new Vector3(0, 4, 0)));
		bezier.AddEvent(new TransformerEvent_Scalar3(0, new Vector3(4, 4, 0)));
		bezier.AddEvent(new TransformerEvent_Scalar3(2, new Vector3(4, 0, 0)));
		bezier.OnPlay();
		bezier.Update(1);
		Assert.Equal(new Vector3(2, 3, 0), bezier.GetCurScalar3());
		bezier.Update(1);
		Assert.Equal(new Vector3(4, 0, 0), bezier.GetCurScalar3());
	}

	[Fact]
	public void SkillCoolTimeCountsDownOneTurnAtATime()
	{
		SkillMemory memory = new SkillMemory();
		memory.Reset(2);
		// The copy keeps 2 while the original counts down, so the copy does not share the count.
		SkillMemory copy = new SkillMemory(memory);
		// Decrease returns true while it lowers the count (2→1, 1→0) and false once the count is
		// already 0.
		Assert.True(memory.Decrease());
		Assert.Equal(1, memory.coolTime);
		Assert.True(memory.Decrease());
		Assert.False(memory.Decrease());
		Assert.Equal(0, memory.coolTime);
		Assert.Equal(2, copy.coolTime);
		copy.Clear();
		Assert.Equal(0, copy.coolTime);
		// A negative reset ends at 0.
		memory.Reset(-1);
		Assert.Equal(0, memory.coolTime);
	}

	[Fact]
	public void ComboHitsGiveTheDamageRatioArmorAndATouchPattern()
	{
		ComboData combo = new ComboData();
		Assert.Equal(0f, combo.GetComboValue(0, false));
		// Three hits without the flag give 3 × 0.24 + 1.1 = 1.82. With the flag, five hits give
		// 1.09^5 ≈ 1.539.
		Assert.Equal(3 * 0.24f + 1.1f, combo.GetComboValue(3, false), 4);
		Assert.Equal(Mathf.Pow(1.09f, 5), combo.GetComboValue(5, true), 4);
		Assert.Equal(3, combo.GetComboValue(7));
		Assert.Equal(0, combo.GetComboValue(1));
		// The seven points are distinct and each lies in 1..TouchPointCount.
		List<int> pattern = combo.GetPattern(LogicCharacterType.Monster, ElementTypes.Fire, 7);
		Assert.Equal(7, pattern.Count);
		Assert.Equal(7, new HashSet<int>(pattern).Count);
		Assert.All(pattern, point => Assert.InRange(point, 1, ComboData.TouchPointCount));
		Assert.InRange(combo.GetAutoComboCount(), 0, ComboData.MaxComboCount);
	}

	[Fact]
	public void GaugePointsOfAHitTakenRiseWithItsShareOfHealthAndKeepTheirFraction()
	{
		// TouchComboCtrl is a MonoBehaviour, so it is added to a new GameObject rather than
		// constructed.
		TouchComboCtrl touchCombo = new GameObject().AddComponent<TouchComboCtrl>();
		// 320 of 1000 health gives 0.32 × 5.52 × 100 = 176.64, and 280 gives 144.48, so the
		// multiplier grows with the share of health.
		Assert.Equal(0.32f * 5.52f * 100f, touchCombo.GetABPointPlayerDamaged(320, 1000), 2);
		Assert.Equal(0.28f * 5.16f * 100f, touchCombo.GetABPointPlayerDamaged(280, 1000), 2);
		Assert.Equal(66.6f * 1.5f + 2, BattleCalculator.GetHyperPoint(66.6f, 1.5f, 2), 2);
	}

	[Fact]
	public void CutsceneCharactersSurviveSaveAndLoad()
	{
		DirectionCharacterGroup group = new DirectionCharacterGroup();
		DirectionCharacter character = group.CreateDirectionCharacter();
		character._MonsterTableID = 1201;
		character._ElementType = ElementTypes.Water;
		character._CreatePosition = new Vector3(1, 2, 3);
		character._DirectionTime = 4.5f;
		DirectionCharacter_Event move = character.CreateEvent(2);
		move._EventType = eDirectionCharacterEventType.eDirectionCharacterEvent_Move;
		move._CharacterPosition = new Vector3(5, 0, 5);
		move._MoveTime = 1.5f;
		MemoryStream stream = new MemoryStream();
		group.SaveFile(new BinaryWriter(stream));
		// The stream is rewound so that loading reads from the start of what was saved.
		stream.Position = 0;
		DirectionCharacterGroup loaded = new DirectionCharacterGroup();
		loaded.LoadFile(new BinaryReader(stream));
		DirectionCharacter result = loaded.GetDirectionCharacter_byIndex(0);
		Assert.Equal(1, loaded.GetDirectionCharacterCount());
		Assert.False(result.IsPlayerCharacter());
		Assert.Equal(1201, result.GetMonsterTableID());
		Assert.Equal(ElementTypes.Water, result.GetElementType());
		Assert.Equal(new Vector3(1, 2, 3), result.GetCreatePosition());
		Assert.Equal(4.5f, result.GetCharacterDirectionTime());
		Assert.Equal(new Vector3(5, 0, 5), result.GetEvent_byIndex(0)._CharacterPosition);
		Assert.Equal(1.5f, result.GetEvent_byIndex(0)._MoveTime);
	}

	[Fact]
	public void NameInputCountsWideCharactersTwice()
	{
		Assert.Equal(2, UIInputCustomMaxChar.GetCustomLength("ab"));
		// The two Hangul syllables count 2 each and the letters 1 each: 1 + 2 + 2 + 1 = 6.
		Assert.Equal(6, UIInputCustomMaxChar.GetCustomLength("a가나c"));
	}
}
