using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Map building that opens the bank. A press and release counts as a click only if the pointer
/// moved 20 px or less, so a drag across the map does not open it.
/// </summary>
public class BankOnMap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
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
            SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[2]);
            RunManager.instance.bankController.gameObject.SetActive(true);
            RunManager.instance.bankController.openBank();
            ChallengeManager.instance.BuildingsControl(4);
        }
    }
}
