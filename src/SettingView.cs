/*
 * Animates the settings panels in and out as a group. Start records each panel's rest y and at
 * once lifts six of them one unit above it. Open drops them back to rest with small random delays,
 * Close lifts them one unit again, and CloseBattle and InitBattle lift them 1.5 units, InitBattle
 * without animation. Every move method first kills the panels' running tweens, so a call made
 * mid-animation redirects the panels from wherever they are.
 */
using UnityEngine;
using DG.Tweening;

public class SettingView : MonoBehaviour
{

    public Transform _instruction;
    public Transform _audio;
    public Transform _language;
    public Transform _katana;
    public Transform _resolution;
    public Transform _mat;
    public Transform _power;
    

    float _instructionZ;
    float _audioZ;
    float _languageZ;
    float _katanaZ;
    float _resolutionZ;
    float _matZ;
    float _powerZ;

    /// <summary>
    /// Rest heights; every target below is measured from these, so they must be read before any
    /// tween moves the panels.
    /// </summary>
    float _instructionY;
    float _audioY;
    float _languageY;
    float _katanaY;
    float _resolutionY;
    float _matY;
    float _powerY;


    // Start is called before the first frame update
    void Start()
    {

        // Rest z values are recorded alongside y, but the moves below change only y.
        _audioZ = _audio.localPosition.z;
        _languageZ = _language.localPosition.z;
        _katanaZ = _katana.localPosition.z;
        _resolutionZ = _resolution.localPosition.z;
        _matZ = _mat.localPosition.z;
        _powerZ = _power.localPosition.z;

        _audioY = _audio.localPosition.y;
        _languageY = _language.localPosition.y;
        _katanaY = _katana.localPosition.y;
        _resolutionY = _resolution.localPosition.y;
        _matY = _mat.localPosition.y;
        _powerY = _power.localPosition.y;

        float width = 0.6f;

        Vector3 _audioPos = _audio.localPosition;
        _audioPos.z = _audioZ - width;


        Vector3 _languagePos = _language.localPosition;
        _languagePos.z = _languageZ - width;

        Vector3 _katanaPos = _katana.localPosition;
        _katanaPos.z = _katanaZ - width;

        Vector3 _resolutionPos = _resolution.localPosition;
        _resolutionPos.z = _resolutionZ - width;

        Vector3 _matPos = _mat.localPosition;
        _matPos.z = _matZ - 0.2f;


        // A zero duration makes each move finish without visible motion, so the panels begin one
        // unit above their rest height.
        float _time = 0f;
        width = 1f;

        _audio.DOLocalMoveY(_audioY+width, _time);
        _language.DOLocalMoveY(_languageY + width, _time);
        _katana.DOLocalMoveY(_katanaY + width, _time);
        _resolution.DOLocalMoveY(_resolutionY + width, _time);
        _power.DOLocalMoveY(_powerY + width, _time);
        _mat.DOLocalMoveY(_matY + width, _time);
    }

    public void InitBattle()
    {
        float _time = 0f;
        float _offset = 1.5f;

        // Killing first keeps an unfinished Open or Close on the same transform from running on
        // alongside the jump.
        _audio.DOKill();
        _language.DOKill();
        _katana.DOKill();
        _resolution.DOKill();
        _power.DOKill();
        _mat.DOKill();


        // 1.5 units is higher than Close's 1 and is the same height that CloseBattle animates to.
        _audio.DOLocalMoveY(_audioY + _offset, _time);
        _language.DOLocalMoveY(_languageY + _offset, _time);
        _katana.DOLocalMoveY(_katanaY + _offset, _time);
        _resolution.DOLocalMoveY(_resolutionY + _offset, _time);
        _power.DOLocalMoveY(_powerY + _offset, _time);
        _mat.DOLocalMoveY(_matY + _offset, _time);
    }

    public void Open()
    {
        float _time = 0.2f;
        float _randStart = 0.2f;
        float _randEnd = 0.5f;

        // These are the values in effect: each delayed panel waits 0.1 to 0.3 s and then moves for
        // 0.3 s, so a panel with a 0.25 s delay lands at 0.55 s.
        _randStart = 0.1f;
        _randEnd = 0.3f;

        _time = 0.3f;

        _audio.DOKill();
        _language.DOKill();
        _katana.DOKill();
        _resolution.DOKill();
        _power.DOKill();
        _mat.DOKill();

        // Each panel draws its own random delay, which staggers their arrival.
        _audio.DOLocalMoveY(_audioY, _time).SetEase(Ease.OutSine).SetDelay(UnityEngine.Random.Range(_randStart,_randEnd));
        _language.DOLocalMoveY(_languageY, _time).SetEase(Ease.OutSine).SetDelay(UnityEngine.Random.Range(_randStart, _randEnd));
        _katana.DOLocalMoveY(_katanaY, _time).SetEase(Ease.OutSine).SetDelay(UnityEngine.Random.Range(_randStart, _randEnd));
        _resolution.DOLocalMoveY(_resolutionY, _time).SetEase(Ease.OutSine).SetDelay(UnityEngine.Random.Range(_randStart, _randEnd));
        _power.DOLocalMoveY(_powerY, _time).SetEase(Ease.OutSine).SetDelay(UnityEngine.Random.Range(_randStart, _randEnd));
        // _mat has no delay and starts moving at once, so it lands at 0.3 s, no later than the
        // others.
        _mat.DOLocalMoveY(_matY, _time).SetEase(Ease.OutSine);
    }

    public void CloseBattle()
    {
        float _offset = 1.5f;
        float _time = 0.3f;
        _audio.DOKill();
        _language.DOKill();
        _katana.DOKill();
        _resolution.DOKill();
        _power.DOKill();
        _mat.DOKill();

        // Same target as InitBattle, but eased over 0.3 s so that the panels visibly rise.
        _audio.DOLocalMoveY(_audioY + _offset, _time).SetEase(Ease.OutSine);
        _language.DOLocalMoveY(_languageY + _offset, _time).SetEase(Ease.OutSine);
        _katana.DOLocalMoveY(_katanaY + _offset, _time).SetEase(Ease.OutSine);
        _resolution.DOLocalMoveY(_resolutionY + _offset, _time).SetEase(Ease.OutSine);
        _power.DOLocalMoveY(_powerY + _offset, _time).SetEase(Ease.OutSine);
        _mat.DOLocalMoveY(_matY + _offset, _time).SetEase(Ease.OutSine);
    }


    public void Close()
    {
        float width = 1f;

        Vector3 _audioPos = _audio.localPosition;
        _audioPos.y = _audioY - width;


        Vector3 _languagePos = _language.localPosition;
        _languagePos.y = _languageY - width;

        Vector3 _katanaPos = _katana.localPosition;
        _katanaPos.y = _katanaY - width;

        Vector3 _resolutionPos = _resolution.localPosition;
        _resolutionPos.y = _resolutionY - width;

        Vector3 _matPos = _mat.localPosition;
        _matPos.z = _matY - 0.5f;


        float _time = 0.3f;

        _audio.DOKill();
        _language.DOKill();
        _katana.DOKill();
        _resolution.DOKill();
        _power.DOKill();
        _mat.DOKill();

        // The target is one unit above rest, where Start leaves the panels, so a following Open
        // retraces the same path.
        _audio.DOLocalMoveY(_audioY + width, _time).SetEase(Ease.OutSine);
        _language.DOLocalMoveY(_languageY + width, _time).SetEase(Ease.OutSine);
        _katana.DOLocalMoveY(_katanaY + width, _time).SetEase(Ease.OutSine);
        _resolution.DOLocalMoveY(_resolutionY + width, _time).SetEase(Ease.OutSine);
        _power.DOLocalMoveY(_powerY + width, _time).SetEase(Ease.OutSine);
        _mat.DOLocalMoveY(_matY + width, _time).SetEase(Ease.OutSine);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
