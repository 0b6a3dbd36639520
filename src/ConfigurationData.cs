/*
 * A plain holder for a sound on/off flag and a volume level.
 */
using UnityEngine;

public class ConfigurationData
{
    public bool soundOn;
    public float soundVolume;

    public ConfigurationData()
    {

    }
}
