using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{

	public Transform cubeA;
	public Transform cubeB;

	#region Start

	void Start()
	{
		// Initialize DOTween (needs to be done only once and preferably before anything else).
		// A default DOTween setup methods (like capacity, captureExceptions, showUnityEditorReport and logBehaviour)
		// is created automatically when DOTween's instance is referred to for the first time.
		DOTween.Init( recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly );

		// Use default tween options to create a move tween toward a vector
		cubeA.DOMove( new Vector3( -2, 2, 0 ), 1 )
			.SetRelative()
			.SetLoops( -1, LoopType.Yoyo );

		// Tweens are content-agnostic:
		// almost any variable can be tweened (position, size, color, rotation, shader properties, float variables, etc)
		cubeB.position = new Vector3( 0, 0, 0 );
		DOTween.To( () => cubeB.position, x => cubeB.position = x, new Vector3( -2, 2, 0 ), 1 )
			.SetRelative()
			.SetLoops( -1, LoopType.Yoyo );
	}

	#endregion
}
