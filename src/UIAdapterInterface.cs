using UnityEngine;

	/// <summary>
	/// UI 데이터 생성
	/// </summary>
	public interface UIAdapterInterface
	{
	    /// <summary>
	    /// Awake and OnEnable match Unity message names, so a MonoBehaviour implementer also gets
	    /// them called by Unity.
	    /// </summary>
	    void Awake();
		void OnEnable();
		void OnDestory();	
		void Init();
		//drag data init
		void InputItemData(int startIndex, int size); 
		void CreateItemList();
		void ReInputData();
		void ReGernerater();
		void CreateDragItem();
		/// <summary>
		/// Moves drag items from movingStartIndex, repeat times, in direction dir.
		/// </summary>
		void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir);
	}
