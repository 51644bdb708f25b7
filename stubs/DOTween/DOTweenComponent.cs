// Stand-in for DOTween's internal updater: a component on the tweened object that steps its tweens each frame with Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal class DOTweenComponent : MonoBehaviour
	{
		internal static void Attach(Transform target)
		{
			if (target.GetComponent<DOTweenComponent>() == null)
			{
				target.gameObject.AddComponent<DOTweenComponent>();
			}
		}

		private void Update()
		{
			// A copy, because a finished tween's OnComplete may start or end other tweens.
			List<Tweener> tweens = Tweener.running.FindAll(t => t.target == transform);
			float deltaTime = Time.deltaTime;
			foreach (Tweener tween in tweens)
			{
				if (Tweener.running.Contains(tween))
				{
					tween.Step(deltaTime);
				}
			}
		}

		private void OnDestroy()
		{
			Transform mine = transform;
			Tweener.running.RemoveAll(t => t.target == mine);
		}
	}
}
