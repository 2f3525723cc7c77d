/*
 * Skill tree button callback that passes the touched UnityEngine GameObject.
 */
using UnityEngine;

public interface GuiSkillTreeManager
{
	void PushedButton(GameObject touchObject);
}
