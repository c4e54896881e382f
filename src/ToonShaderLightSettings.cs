/*
 * Each frame, in edit mode as well, copies this object's Light color, intensity and negated
 * forward direction into global shader properties that any shader can read.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ToonShaderLightSettings : MonoBehaviour {
    Light mainLight;

    void OnEnable()
    {
        mainLight = GetComponent<Light>();
    }
    
    void Update()
    {
        // Use the shader global API to set properties
        Shader.SetGlobalVector("_ToonLightDirection", -transform.forward);
        Shader.SetGlobalColor("_ToonLightColor", mainLight.color);
        Shader.SetGlobalFloat("_ToonLightIntensity", mainLight.intensity);
    }
}
