using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Law firm building inside the bank view. It uses the same 20 px click-or-drag rule as the bank
/// building and reports building id 5 to challenges.
/// </summary>
public class LawFirmOnBank : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Vector2 pointerDownPos; // 클릭 시작 위치 저장
    private float clickThreshold = 20f; // 허용 가능한 이동 거리 (픽셀 단위)

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownPos = eventData.position; // 클릭 시작 위치 저장
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Vector2.Distance(pointerDownPos, eventData.position) <= clickThreshold)
        {
            // 작은 이동 거리(20px 이내)일 때만 클릭 처리
            SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[5]);
            RunManager.instance.lawFirmController.gameObject.SetActive(true);
            RunManager.instance.lawFirmController.openLawFirm();
            ChallengeManager.instance.BuildingsControl(5);
        }
    }
}
