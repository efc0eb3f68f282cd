using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{

	public Transform target;

	#region Start

	void Start()
	{
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append( target.DOMoveY( 2f, 1f ) ); // This part is executed first, and lasts 1 second
		mySequence.Join( target.DORotate( new Vector3( 0, 135, 0 ), 1 ) ); // This part will execute immediately after the Append above, and together (since it's a Join) with it
		mySequence.Append( target.DOScaleY( 0.2f, 1f ) ); // This part is executed after the Join above, and lasts 1 second
		mySequence.Insert( 0, target.DOMoveX( 4, mySequence.Duration() ).SetRelative() ); // This part is inserted at 0 seconds (so at the same time as the very first Append above) and is as long as the whole Sequence
		mySequence.SetLoops( 4, LoopType.Yoyo );
	}

	#endregion
}
