/*
 * Moves the projectile along a random zigzag path split into segments steps over distance.
 * Meanwhile, Update makes each child's rotation trail the rotation of the entry before it, so the
 * chain bends behind the head.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectileLerp : Projectile
{
	public int segments;
	public float maxWidth;
	private Vector3[] path;
	public bool _orientToPath = true;
	public float lerpSpeed;
	public List<Transform> childs = new List<Transform>();

	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		int i = 1;
		childs.Add(trans);
		foreach(Transform t in trans)
		{
			// Children are looked up by the names c1, c2 and so on in order, so childs[i] follows
			// childs[i-1]; a missing name adds null.
			childs.Add(trans.FindChild("c"+i));
			i++;
		}
		Utils.hideAllChilds(trans);
	}
	
	public override void activate (Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		path = new Vector3[segments + 1];
		float size = distance / segments;
		path[0] = trans.position;
		for (int i = 1; i < segments + 1; ++i)
		{
			// Each point advances distance/segments along local Y and takes a random local X
			// offset within ±maxWidth; distance 400 with 4 segments gives Y steps of 100.
			path[i] = trans.TransformPoint(Random.Range(-maxWidth, maxWidth), size * i, 0);
		}
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear).OrientToPath(_orientToPath)).SpeedBased().OnComplete(disable));
	}

	void Update()
	{
		for (int i = 1; i < childs.Count; i++)
		{
			childs[i].rotation = Quaternion.Lerp(childs[i].rotation, childs[i - 1].rotation, Time.deltaTime * lerpSpeed);
		}
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		for(int i = 1; i < childs.Count; i++)
		{
			childs[i].gameObject.SetActive(false);
		}
		if(tweener != null)
			tweener.Kill();
	}
}
