/*
 * Runs each rendered camera frame through the assigned material before display.
 */
using UnityEngine;

public class CameraPostEffectShader : MonoBehaviour
{
	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, this.material);
	}

	public Material material;
}
