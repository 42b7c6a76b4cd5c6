/*
 * Cycles the lights through OFF, NEAR and FAR, applying range and intensity to every light in the
 * array. It returns the new state so the caller can reflect it.
 */
using UnityEngine;

public enum LightStates {
    OFF, NEAR, FAR
}

public class HeadLights : MonoBehaviour {
    public Light[] lights;

    public LightStates lightState;

    void OnEnable() {
        // Seeding FAR makes the next step go to OFF, so the lights start switched off each time
        // the object is enabled.
        lightState = LightStates.FAR;
        ChangeLight();
    }

    public LightStates ChangeLight() {
        if (lightState == LightStates.OFF) {
            lightState = LightStates.NEAR;
            foreach (var currentLight in lights) {
                currentLight.range = 30;
                currentLight.intensity = 3;
                currentLight.enabled = true;
            }
        } else {
            if (lightState == LightStates.NEAR) {
                lightState = LightStates.FAR;
                foreach (var currentLight in lights) {
                    currentLight.range = 50;
                    currentLight.intensity = 8;
                    currentLight.enabled = true;
                }
            } else {
                if (lightState == LightStates.FAR) {
                    // Turning the lights off only disables them; the FAR range and intensity stay
                    // in place until the NEAR step rewrites them.
                    lightState = LightStates.OFF;
                    foreach (var currentLight in lights)
                        currentLight.enabled = false;
                }
            }
        }
        return lightState;
    }
}
