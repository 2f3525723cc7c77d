/*
 * Fills the character-creation screen. Each time it is enabled, it draws three pips on each of
 * five stat rows, sets the job name and info labels from localized text and checks Check_Assassin.
 * Each row is built by cloning a template sprite side by side. The clones are kept in a per-row
 * list so the next call destroys them before drawing a new count.
 */
using UnityEngine;
using static BattleSword;

public class GuiCharCreateMain : MonoBehaviour
{
    UICollection charCreateUI;
	GameObject spriteAttackPoint;
	GameObject spriteDefencePoint;
	GameObject spriteHPPoint;
	GameObject spriteMPPoint;
	GameObject spriteDifficultPoint;
	/// <summary>
	/// Each list holds the clones currently shown for one row; SetSpritePoint empties and refills
	/// it.
	/// </summary>
	BetterList<GameObject> attackPoint = new BetterList<GameObject>();
	BetterList<GameObject> defencePoint = new BetterList<GameObject>();
	BetterList<GameObject> HPPoint = new BetterList<GameObject>();
	BetterList<GameObject> MPPoint = new BetterList<GameObject>();
	BetterList<GameObject> DifficultPoint = new BetterList<GameObject>();

	void Awake()
    {
        charCreateUI = GetComponent<UICollection>();
    }

	void OnEnable()
	{
		// Setup is skipped when the collection is missing or Varify is false.
		if( charCreateUI != null && charCreateUI.Varify ){
			string jobName = "10010";
			string UIRes = "10020";
			// The colour tag and the trailing [-] wrap the job name as NGUI label markup.
			string color = "[feae02]";
			
			ChangeSpriteDifficultPoint(3);
			ChangeSpriteAttackPoint (3);
			ChangeSpriteDefencePoint (3);
			ChangeSpriteHPPoint (3);
			ChangeSpriteMPPoint (3);
			
			SetLabelText ("Label_JobName", color + Localization.instance.Get (jobName) + "[-]");
			SetLabelText ("Label_JobInfo", Localization.instance.Get (UIRes));
			
			charCreateUI.GetUIComponent<UICheckbox>("Check_Assassin").isChecked = true;
		}
	}

	void OnDestroy()
	{

	}

	// 주어진 BetterList<GameObject> pointList을 통해서 count(int)와 distance(float) 만큼 인스턴싱.
	void SetSpritePoint( BetterList<GameObject> pointList, GameObject instObjct, int count, float distance )
	{
		// Old clones are destroyed first, so a repeated call replaces pips rather than adding to
		// them. A count of 0 leaves the row with no clones, and the template itself is never
		// destroyed.
		foreach (GameObject obj in pointList)
			Destroy (obj);
		
		pointList.Clear ();

		for( int i=0 ; i<count ; ++i )
        {
            GameObject obj = AssetObject.CreateGameObject(instObjct, instObjct.transform.parent.transform, true);
            obj.transform.localScale = instObjct.transform.localScale;
			// Clone i sits i * distance to the right of the template. With distance 21 and count 3
			// the x offsets are 0, 21 and 42, so clone 0 shares the template's position.
			obj.transform.localPosition = new Vector3(instObjct.transform.localPosition.x +(i*distance), instObjct.transform.localPosition.y, instObjct.transform.localPosition.z);
			pointList.Add(obj);
        }
	}

	public void SetLabelText( string name, string text )
	{
		charCreateUI.GetLabel(name).text = text;
	}

	public void SetRotateObject( GameObject target )
	{
		charCreateUI.GetUIComponent<RotationTouchHorizion> ("Rotate_Character").rotateObject = target;
	}
	
	public void ChangeSpriteAttackPoint( int count )
	{
		// The template is looked up on the first call and cached for later calls.
		if( spriteAttackPoint == null )
			spriteAttackPoint = charCreateUI.GetSprite ("Sprite_AttackPoint").gameObject;
		
		SetSpritePoint (attackPoint, spriteAttackPoint, count, 21);
	}
	
	public void ChangeSpriteDefencePoint( int count )
	{
		if( spriteDefencePoint == null )
			spriteDefencePoint = charCreateUI.GetSprite ("Sprite_DefencePoint").gameObject;
		
		SetSpritePoint (defencePoint, spriteDefencePoint, count, 21);
	}
	
	public void ChangeSpriteHPPoint( int count )
	{
		if( spriteHPPoint == null )
			spriteHPPoint = charCreateUI.GetSprite ("Sprite_HPPoint").gameObject;
		
		SetSpritePoint (HPPoint, spriteHPPoint, count, 21);
	}
	
	public void ChangeSpriteMPPoint( int count )
	{
		if( spriteMPPoint == null )
			spriteMPPoint = charCreateUI.GetSprite ("Sprite_MPPoint").gameObject;
		
		SetSpritePoint (MPPoint, spriteMPPoint, count, 21);
	}
	
	public void ChangeSpriteDifficultPoint( int count )
	{
		if( spriteDifficultPoint == null )
			spriteDifficultPoint = charCreateUI.GetSprite ("Sprite_DifficultyPoint").gameObject;
		
		// The difficulty row spaces its pips 26.5 apart instead of 21.
		SetSpritePoint (DifficultPoint, spriteDifficultPoint, count, 26.5f);
	}
	
	public void SetActiveDashboardBack( bool Active )
	{
		charCreateUI.GetUIGameObject ("DashBoard_Back").SetActive (Active);
	}
}
