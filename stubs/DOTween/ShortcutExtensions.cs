// Stand-in for DOTween's Transform shortcuts (DOMoveY, DOLocalMoveX, DOScale): each starts a Tweener on the transform.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// DOTween's DOMoveY and DOLocalMoveX also take an optional snapping flag, which this stub
		/// lacks.
		/// </summary>
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => target.position, v => target.position = v, 1, new Vector3(0f, endValue, 0f), duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => target.localPosition, v => target.localPosition = v, 0, new Vector3(endValue, 0f, 0f), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => target.localScale, v => target.localScale = v, -1, endValue, duration);
		}
	}
}
