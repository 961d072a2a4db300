using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps a fixed set of pre-made, inactive copies of obj. It never creates more after Start.
/// </summary>
public class GameObjectPool : MonoBehaviour {
	[SerializeField]
	short count;					// 生成限界

	[SerializeField]
	bool isNoResize;				// ローカルスケール無視

	[SerializeField]
	GameObject obj;						// プール対象

	Stack<GameObject> stackPool;	// オブジェクトを格納するスタック



	// Use this for initialization
	void Start () {

		// スタック初期化
		stackPool = new Stack<GameObject>(count);

		//生成
		for (int i = 0; i < count; i++) {

			//初期化
			GameObject newObj = Instantiate (obj);
			newObj.transform.SetParent (transform);	// ヒエラルキーをまとめるためここに設定
			// Without isNoResize, each copy's local scale is reset to one under this parent.
			if(!isNoResize)newObj.transform.localScale = Vector3.one;

			// 非アクティブにする
			newObj.SetActive (false);	
			stackPool.Push (newObj);	//スタックに追加
		}
	}

	/// <summary>
	/// Pop the specified GameObject.
	/// </summary>
	public GameObject Pop(){
		// An empty pool returns null, so callers must check for null before use.
		if (stackPool.Count < 1) {
			return null;
		} 
		GameObject newObj = stackPool.Pop ();
		newObj.SetActive (true);
		return newObj;
	}

	/// <summary>
	/// Push the specified GameObject.
	/// </summary>
	/// <param name="obj">リリースするオブジェクト</param>
	public void Push(GameObject obj){
		// The object is deactivated before it is stored, so every pooled object stays inactive
		// until Pop.
		obj.SetActive (false);
		stackPool.Push (obj);
	}
}
