/*
 * Keeps a chosen edge, or the center, of the combined renderer bounds of this object and its
 * children where it was at Awake, shifting the object along x and y as that content resizes.
 * SetInitialBounds measures with the object detached, unrotated and unscaled, and stores the
 * pivot's offsets from the bounds corners. UpdateMeInside repeats the same detach, compares fresh
 * bounds with those references, moves the object by an amount lerped by lerpPercent, then restores
 * parent, rotation and scale. Both need a parent transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlignMe : MonoBehaviour {
	private Renderer[] allRenderers;
	private Vector2 lExtents;
	private int enabledTime;
	private Bounds initialBounds;
	private Vector3 diffWithMin;
	private Vector3 diffWithMax;
	private Vector3 initialPos;
	public bool updateFromCenterPoint;
	[SerializeField]private Align _alignment;
	[Range(0,1)]
	public float lerpPercent = 1;
	private int _alignmentX;
	private int _alignmentY;
	public bool autoUpdate = true;
	/// <summary>
	/// Splits the enum into per-axis codes: 0 leaves the axis alone, 1 keeps the minimum edge (left
	/// or bottom), 2 the center, and 3 the maximum edge (right or top).
	/// </summary>
	public Align alignment {
		get{ return _alignment;}
		set{
			_alignment = value;
			_alignmentX = 0;
			_alignmentY = 0;
			if(value == Align.TopLeft || value == Align.MidLeft || value == Align.BottomLeft || value == Align.Left)_alignmentX = 1;
			if(value == Align.TopCenter || value == Align.MidCenter || value == Align.BottomCenter || value == Align.Center)_alignmentX = 2;
			if(value == Align.TopRight || value == Align.MidRight || value == Align.BottomRight || value == Align.Right)_alignmentX = 3;
			
			if(value == Align.TopLeft || value == Align.TopCenter || value == Align.TopRight || value == Align.Top)_alignmentY = 3;
			if(value == Align.MidLeft || value == Align.MidCenter || value == Align.MidRight || value == Align.MidY)_alignmentY = 2;
			if(value == Align.BottomLeft || value == Align.BottomCenter || value == Align.BottomRight || value == Align.Bottom)_alignmentY = 1;
		}
	}
	
	void Awake(){
		SetInitialBounds();
		// Reassigning runs the setter so the axis codes match the serialized value.
		alignment = alignment;
	}
	public void SetInitialBounds () {
		Transform parent = transform.parent;
		Quaternion rot = transform.rotation;
		Vector3 sca = transform.localScale;
		initialPos= transform.localPosition;
		transform.parent = null;
		transform.localScale = new Vector3(1,1,1);
		transform.rotation = new Quaternion();
		if(updateFromCenterPoint){
			initialBounds = new Bounds(initialPos,new Vector3(10,10,10));
		} else {
			initialBounds = GetBounds();
		}
		// Pivot-to-corner offsets in unscaled world units, which UpdateMeInside tries to restore.
		diffWithMin = transform.position-initialBounds.min;
		diffWithMax = transform.position-initialBounds.max;
		initialBounds.center = parent.InverseTransformPoint(initialBounds.center);
		transform.parent = parent;
		transform.rotation = rot;
		transform.localScale = sca;
	}
	public void GetRends () {
		List<Renderer> lR = new List<Renderer>(GetComponentsInChildren<Renderer>());
		// Walks backwards so RemoveAt does not skip the next entry.
		for(int i = lR.Count-1; i>-1 ; i--){
			if(lR[i].GetComponent<ParticleSystem>() || lR[i].GetComponent<DoNotAlign>()){
				lR.RemoveAt(i);
			}
		}
		allRenderers = lR.ToArray();
	}
	void Update () {
		// With autoUpdate off, updates run only until enabledTime, set to 3 on enable, drops below
		// zero; early returns in UpdateMeInside do not count down.
		if(autoUpdate == false && enabledTime < 0)return;
		UpdateMeInside();
	}
	public Bounds GetBounds () {
		float minX = 1000000;
		float maxX = -1000000;
		float minY = 1000000;
		float maxY = -1000000;
		if(allRenderers == null){
			GetRends();
		}
		for(int i = allRenderers.Length-1; i>-1 ; i--){
			Renderer rend = allRenderers[i];
			if(rend == null){
				GetRends();
				// A destroyed renderer rebuilds the list; setting i to Length makes the decrement
				// restart at the new last entry.
				i = allRenderers.Length;
				continue;
			} else if(!rend.enabled || rend.gameObject.activeInHierarchy == false)continue;
			
			Bounds rendBounds = rend.bounds;
			
			// Renderers with no width are ignored; if none count, the sentinels below collapse the
			// box onto the pivot, with zero depth at its z.
			if(rendBounds.extents.x > 0){
				minX = Mathf.Min(rendBounds.min.x,minX);
				maxX = Mathf.Max(rendBounds.max.x,maxX);
				minY = Mathf.Min(rendBounds.min.y,minY);
				maxY = Mathf.Max(rendBounds.max.y,maxY);
			}
		}
		if(minX == 1000000)minX = transform.position.x;
		if(maxX == -1000000)maxX = transform.position.x;
		if(minY == 1000000)minY = transform.position.y;
		if(maxY == -1000000)maxY = transform.position.y;
		
		Vector3 min = new Vector3(minX,minY,transform.position.z);
		Vector3 max = new Vector3(maxX,maxY,transform.position.z);
		Vector3 center = (min + max)*.5f;
		return new Bounds(center,max-min);
	}
	void OnEnable () {
		// The sentinel extents differ from any real value, forcing both axes to recompute on the
		// next pass.
		lExtents = new Vector2(-1000000,-1000000);
		enabledTime = 3;
	}
	public void UpdateMe () {
		lExtents = new Vector2(-1000000,-1000000);
		enabledTime = 3;
		UpdateMeInside();
	}
	private Bounds bdsForOptim;
	private void UpdateMeInside () {
		if(lerpPercent <= 0)return;
		bool changed = false;
		Bounds finalBounds = GetBounds();
		// Skips all work while the live bounds match those of the previous call.
		if(bdsForOptim == finalBounds){
			return;
		}
		bdsForOptim = finalBounds;
		Vector3 localPosBefore = transform.localPosition;
		transform.localPosition = initialPos;
		Vector3 ogPos = transform.localPosition;
		Transform parent = transform.parent;
		Quaternion rot = transform.rotation;
		Vector3 sca = transform.localScale;
		transform.parent = null;
		transform.localScale = new Vector3(1,1,1);
		transform.rotation = new Quaternion();
		Bounds compBounds = GetBounds();
		compBounds.center = parent.InverseTransformPoint(compBounds.center);

		if(_alignmentX != 0){
			if(compBounds.extents.x != lExtents.x){
				Vector3 newPoint = parent.InverseTransformPoint(transform.position);
				if(_alignmentX == 1){
					Vector3 dif2 = newPoint - compBounds.min;
					// For example, with initialPos.x 0 and diffWithMin.x 2, content that grew 3
					// units left gives dif2.x 5, so x becomes 3 and the left edge returns to its
					// start.
					newPoint.x = initialPos.x + (dif2.x - diffWithMin.x);
				} else if(_alignmentX == 2){
					// Shifts by the drift of the center; for example, initial 1 and current 1.5
					// give initialPos.x minus 0.5.
					newPoint.x = initialPos.x + (initialBounds.center.x - compBounds.center.x);
				} else if(_alignmentX == 3){
					Vector3 dif2 = newPoint - compBounds.max;
					newPoint.x = initialPos.x + (dif2.x - diffWithMax.x);
				}
				changed = true;
				// Lerps from ogPos, so lerpPercent 0.5 applies half the correction.
				transform.position = parent.TransformPoint(Vector3.Lerp(ogPos,newPoint,lerpPercent));
			}
		}
		if(_alignmentY != 0){
			if(compBounds.extents.y != lExtents.y){
				// Reads the position after any x shift, so both axis corrections combine.
				Vector3 newPoint = parent.InverseTransformPoint(transform.position);
				if(_alignmentY == 1){
					Vector3 dif2 = newPoint - compBounds.min;
					newPoint.y = initialPos.y + (dif2.y - diffWithMin.y);	
				} else if(_alignmentY == 2){
					newPoint.y = initialPos.y + (initialBounds.center.y - compBounds.center.y);
				} else if(_alignmentY == 3){
					Vector3 dif2 = newPoint - compBounds.max;
					newPoint.y = initialPos.y + (dif2.y - diffWithMax.y);
				}
				changed = true;
				transform.position = parent.TransformPoint(Vector3.Lerp(ogPos,newPoint,lerpPercent));
			}
		}
		lExtents = compBounds.extents;
		transform.parent = parent;
		if(!changed){
			// With no axis changed, this undoes the snap to initialPos.
			transform.localPosition = localPosBefore;
		}
		transform.rotation = rot;
		transform.localScale = sca;
		enabledTime--;
	}
}
