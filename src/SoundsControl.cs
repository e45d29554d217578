/*
 * Stores the sound and music mute settings in PlayerPrefs, applies them as one global listener
 * volume, and spins a speaker icon when either setting is toggled. Awake restores both flags and
 * the icon. Each toggle method flips its flag, saves it, recomputes the volume and calls
 * StartRotate. StartRotate resets a 0-to-1 timer that Update advances at SpeedRotate per second,
 * while the ButtonVolumeRotate coroutine turns the icon about its x axis and swaps the sprite
 * partway through the turn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class SoundsControl : MonoBehaviour 
{

    public float SpeedRotate;
    public Image SoundImage;
    public Sprite[] SoundSprites;

    public static AudioSource AudioSourceMain;

    private bool _soundsOff;
    private bool _musicOff;
    
    private bool _setRotate;
    private bool _setSprite;

    private bool _startedCoroutine;

    private Vector3 _angles;
    private float _timeRotate;

    void Awake()
    {
        AudioSourceMain = Camera.main.GetComponent<AudioSource>();
        _soundsOff = Convert.ToBoolean(PlayerPrefsHelper.GetInt("Mute Sound", 0));
        _musicOff = Convert.ToBoolean(PlayerPrefsHelper.GetInt("Mute Music", 0));
        // AudioListener.volume affects all audio, so muting either setting silences everything;
        // the volume is 1 only when both flags are off.
        AudioListener.volume = _soundsOff || _musicOff ? 0.0f : 1.0f;
        // The stored 0 or 1 doubles as the sprite index, so SoundSprites needs at least two
        // entries: index 0 for sound on and index 1 for muted.
        SoundImage.sprite = SoundSprites[PlayerPrefsHelper.GetInt("Mute Sound", 0)];
    }

    void StartRotate()
    {
        _timeRotate = 0.0f;
        _setRotate = true;
        _setSprite = false;
        
        // A second toggle during a spin only restarts the timer; the running coroutine carries on
        // and no second coroutine is started.
        if(!_startedCoroutine)
        {
            StartCoroutine(ButtonVolumeRotate());
            _startedCoroutine = true;
        }

    }

    public void SoundOnOff()
    {
        _soundsOff = !_soundsOff;
        if(_soundsOff)
        {
            StartRotate();
            AudioListener.volume = 0.0f;
            PlayerPrefsHelper.SetInt("Mute Sound", 1);
            
        }
        else
        {
            StartRotate();
            AudioListener.volume = _musicOff ? 0.0f : 1.0f;
            PlayerPrefsHelper.SetInt("Mute Sound", 0);
        }
        Debug.Log("Volume: " + AudioListener.volume);
        SafeAnalytics.ButtonClick("Volume Sound: " + AudioListener.volume);
    }

    public void MusicOnOff()
    {
        _musicOff = !_musicOff;
        if (_musicOff)
        {
            StartRotate();
            AudioListener.volume = 0.0f;
            PlayerPrefsHelper.SetInt("Mute Music", 1);
        }
        else
        {
            StartRotate();
            AudioListener.volume = _soundsOff ? 0.0f : 1.0f;
            PlayerPrefsHelper.SetInt("Mute Music", 0);
        }
        Debug.Log("Volume: " + AudioListener.volume);
        SafeAnalytics.ButtonClick("Volume Music: " + AudioListener.volume);
    }

    IEnumerator ButtonVolumeRotate()
    {
        while(_setRotate)
        {
            _angles.Set(_timeRotate * 360, 0.0f, 0.0f);
            SoundImage.transform.rotation = Quaternion.Euler(_angles);
            if(_soundsOff)
            {
                // At 90 degrees the image is edge-on, so the sprite changes while it is not
                // visible, and _setSprite limits the swap to once per spin. Example: with
                // SpeedRotate 2, the timer reaches 0.25, which is 90 degrees, after 0.125 s.
                if (_angles.x > 90 && !_setSprite)
                {
                    SoundImage.sprite = SoundSprites[1];
                    _setSprite = true;
                }
            }
            else
            {
                if (_angles.x > 90 && !_setSprite)
                {
                    SoundImage.sprite = SoundSprites[0];
                    _setSprite = true;
                }
            }
            yield return null;
        }
        _startedCoroutine = false;
        yield return null;

    }

    void Update()
    {
        if(_setRotate)
        {
            _timeRotate += Time.deltaTime * SpeedRotate;
            if(_timeRotate > 1f)
            {
                _timeRotate = 1.0f;
                _setRotate = false;
            }
        }
    }

}
