namespace DG.Tweening { public class DOTween {} }
