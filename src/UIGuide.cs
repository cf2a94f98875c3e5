/*
 * Each time it is enabled, this animates the aiming guide. The line swings between -30 and 30
 * degrees about z and the hand slides between x -1.4 and 1.4, both in two-second linear yoyo
 * loops.
 */
using DG.Tweening;
using UnityEngine;

public class UIGuide : MonoBehaviour
{
    private Transform _transLine;
    private Transform _transHand;
    private void Awake()
    {
        _transLine = transform.Find("line"); 
        _transHand = transform.Find("Hand");
    }

    private void OnEnable()
    {
        // Existing tweens are killed first so loops don't stack when the object is re-enabled.
        DOTween.Kill(_transLine);
        DOTween.Kill(_transHand);
        _transLine.eulerAngles = Vector3.back * 30;
        _transLine.DOLocalRotate(Vector3.forward * 30, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        _transHand.localPosition = Vector3.left * 1.4f;
        _transHand.DOLocalMoveX(1.4f, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}
