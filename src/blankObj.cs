/*
 * On start, begins loading SceneMgr's destination scene asynchronously with activation held off,
 * and stores the operation on SceneMgr.
 */
using UnityEngine;
using System.Collections;



public class blankObj : MonoBehaviour {

	void Start()
	{
		StartCoroutine(LoadDstScene());
	}
	
	
	IEnumerator LoadDstScene()
	{
		SceneMgr.instance.m_AsyncOp = Application.LoadLevelAsync(SceneMgr.instance.m_DstScene);
		// While activation is off, the operation does not complete, so the yield waits until
		// something sets it true.
		SceneMgr.instance.m_AsyncOp.allowSceneActivation = false;
		yield return SceneMgr.instance.m_AsyncOp;
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
}
