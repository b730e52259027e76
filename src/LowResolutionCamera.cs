/*
 * Renders this camera into an offscreen texture of width by height with point filtering. A child
 * camera that draws no layers then blits that texture to its own target after everything else. The
 * scene therefore appears at the reduced resolution with hard pixel edges.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LowResolutionCamera : MonoBehaviour {

    [SerializeField,Range(1, 750)] int width = 750;
    [SerializeField,Range(1, 1334)] int height = 1334;
    RenderTexture renderTexture;
    Material material;

    void Start() {
        renderTexture = new RenderTexture(width, height, 24);
        renderTexture.useMipMap = false;
        renderTexture.filterMode = FilterMode.Point;
        GetComponent<Camera>().targetTexture = renderTexture;

        material = new Material(Shader.Find("Unlit/Texture"));

        //コマンドバッファ
        GameObject cameraObject = new GameObject("Camera");
        Camera cam = cameraObject.AddComponent<Camera>();
        cam.cullingMask = 0; //全てのレイヤーを描画しない
        cam.transform.parent = this.transform;

        CommandBuffer cb = new CommandBuffer();
        // The blit targets the child camera's target, since this camera now draws only into
        // renderTexture.
        cb.Blit(renderTexture, BuiltinRenderTextureType.CameraTarget);
        cam.AddCommandBuffer(CameraEvent.AfterEverything, cb);
    }
}
