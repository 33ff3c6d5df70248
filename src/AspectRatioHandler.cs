using UnityEngine;

/// <summary>
/// Keeps the main camera at targetAspect with black bars, and shows the cursor sprite only inside
/// the play area.
/// </summary>
public class AspectRatioHandler : MonoBehaviour
{
    public float targetAspect = 16f / 9f; // 타겟 화면 비율
    private Rect safeArea; // 플레이 가능한 화면 영역
    public GameObject cursorSprite; // 커서 스프라이트

    void Start()
    {
        AdjustCamera();
    }

    void LateUpdate()
    {
        // Runs every frame so window resizes take effect.
        AdjustCamera();
        RestrictCursorToPlayableArea();
    }

    private void AdjustCamera()
    {
        float windowAspect = (float)Screen.width / Screen.height;
        // At 1920x1200, 1.6 / 1.778 gives 0.9, so the height is 0.9 with 0.05 bars at top and
        // bottom. At 2560x1080, the result is 1.333, so the width is 0.75 with 0.125 bars on each
        // side.
        float scaleHeight = windowAspect / targetAspect;

        Camera camera = Camera.main;

        if (scaleHeight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;

            camera.rect = rect;

            // 안전 영역 계산
            safeArea = new Rect(0, (1.0f - scaleHeight) / 2.0f, 1.0f, scaleHeight);
        }
        else
        {
            float scaleWidth = 1.0f / scaleHeight;
            Rect rect = camera.rect;

            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;

            // 안전 영역 계산
            safeArea = new Rect((1.0f - scaleWidth) / 2.0f, 0, scaleWidth, 1.0f);
        }

        // 배경 색상과 클리어 플래그 설정
        camera.backgroundColor = Color.black;
        // A solid black clear fills the bars outside the viewport.
        camera.clearFlags = CameraClearFlags.SolidColor;
    }

    private void RestrictCursorToPlayableArea()
    {
        if (cursorSprite == null)
        {
            return;
        }

        // 마우스 위치 (화면 좌표 → [0,1] 범위로 변환)
        Vector3 mousePosition = Input.mousePosition;
        Vector2 normalizedPosition = new Vector2(
            mousePosition.x / Screen.width,
            mousePosition.y / Screen.height
        );

        // 마우스 위치를 월드 좌표계로 변환
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10));
        worldPosition.z = 0;
        cursorSprite.transform.position = worldPosition;

        // Takes 60 screen pixels, converted to a 0–1 fraction, off the bottom of the letterboxed
        // area, so the cursor hides over that strip.
        float playAbleAreaBottom=60f/Screen.height;
        // 플레이 가능 영역(16:9 내부)만 확인
        Rect playableRect = new Rect(
            safeArea.x,      // 화면의 X 시작점
            safeArea.y + playAbleAreaBottom, // 하단 60px만큼 제외
            safeArea.width,  // 16:9 비율 내의 가로 영역 유지
            safeArea.height - playAbleAreaBottom // 세로 영역에서 하단 60px 제거
        );
        // 마우스 위치 → 플레이 가능 영역 포함 여부 확인
        if (playableRect.Contains(normalizedPosition))
        {
            cursorSprite.SetActive(true);
        }
        else
        {
            cursorSprite.SetActive(false);
        }
    }
}
