/*
 * Turns a skill resource row into ready objects: motions for both sides, full camera prefab paths,
 * and lists of mesh and sound effects with upper-cased event names. The copy constructor gives the
 * copy its own lists holding the source's entries. Effects are read back by index, from 0 to the
 * count minus one.
 */
using System.Collections.Generic;

/// <summary>
/// Presentation of an active skill from its BS_RES_SKILL row: caster and target motions, the skill
/// cameras (null when the row names none) and the mesh and sound effects keyed by motion events.
/// </summary>
public sealed class SkillResource
{
	public SkillAnimation offensiveAnimation;
	public SkillAnimation defensiveAnimation;
	public string pveCameraPath;
	public string pvpCameraPath;
	public string bossCameraPath;

	private List<SkillMeshEffect> meshEffectList = new List<SkillMeshEffect>();
	private List<SkillSoundEffect> soundEffectList = new List<SkillSoundEffect>();

	public SkillResource(SkillResource rhs)
	{
		// A null source leaves null motions and paths and empty effect lists.
		if (rhs != null)
		{
			offensiveAnimation = rhs.offensiveAnimation;
			defensiveAnimation = rhs.defensiveAnimation;
			pveCameraPath = rhs.pveCameraPath;
			pvpCameraPath = rhs.pvpCameraPath;
			bossCameraPath = rhs.bossCameraPath;
			meshEffectList.AddRange(rhs.meshEffectList);
			soundEffectList.AddRange(rhs.soundEffectList);
		}
	}

	public SkillResource(BS_RES_SKILL resource)
	{
		offensiveAnimation = new SkillAnimation(resource.offensiveAnimation);
		defensiveAnimation = new SkillAnimation(resource.defensiveAnimation);
		pveCameraPath = GetPath(resource, resource.pveCameraFile);
		pvpCameraPath = GetPath(resource, resource.pvpCameraFile);
		bossCameraPath = GetPath(resource, resource.bossCameraFile);
		// The mesh arrays are read by the length of the event name array. With three mesh slots
		// where only the second names a file, one effect is kept; empty slots are skipped, not
		// stored.
		for (int i = 0; i < resource.meshEventName.Length; i++)
		{
			if (string.IsNullOrEmpty(resource.meshFile[i]) == false)
			{
				SkillMeshEffect meshEffect = new SkillMeshEffect();
				meshEffect.eventName = resource.meshEventName[i].ToUpper();
				meshEffect.eventTargetType = (SkillTarget.Types)resource.meshTargetType[i];
				meshEffect.meshPath = resource.CombinePath(resource.meshPath, resource.meshFile[i], BS_DATA.FileTypes.Prefab);
				meshEffect.pointName = resource.meshPointName[i];
				meshEffectList.Add(meshEffect);
			}
		}
		for (int i = 0; i < resource.soundEventName.Length; i++)
		{
			// Slots with an empty sound id are skipped in the same way.
			if (string.IsNullOrEmpty(resource.soundID[i]) == false)
			{
				SkillSoundEffect soundEffect = new SkillSoundEffect();
				soundEffect.eventName = resource.soundEventName[i].ToUpper();
				soundEffect.soundID = resource.soundID[i];
				soundEffect.targetType = (SkillTarget.Types)resource.soundTargetType[i];
				soundEffectList.Add(soundEffect);
			}
		}
	}

	private static string GetPath(BS_RES_SKILL resource, string file)
	{
		// A null or empty file name gives null, so a skill without that camera has a null path.
		return string.IsNullOrEmpty(file) ? null : resource.CombinePath(resource.cameraPath, file, BS_DATA.FileTypes.Prefab);
	}

	public int GetMeshEffectCount()
	{
		return meshEffectList.Count;
	}

	public SkillMeshEffect GetMeshEffect(int index)
	{
		return meshEffectList[index];
	}

	public int GetSoundEffectCount()
	{
		return soundEffectList.Count;
	}

	public SkillSoundEffect GetSoundEffect(int index)
	{
		return soundEffectList[index];
	}
}
