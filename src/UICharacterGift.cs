/*
 * Plays the character gift screen. On enable it registers itself as Instance, hides the ruby
 * counter and drives a car in with the gift box, then bounces it. OpenGiftBox starts one opening
 * at a time: it moves the box under this object, sends the car off screen, enlarges the box and
 * triggers its opening animation. After one second it plays the celebration sound and particles
 * and brings back the back button. Back passes info to PurchaseManager.Select when it is set and
 * shows the ruby counter again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UICharacterGift : MonoBehaviour
{
    public static UICharacterGift Instance;
    public GameObject UIBackButton;
    public GameObject UIUseCoinButton;
    public GameObject UICharacterShowCase;
    public GameObject UICharacterMeshParent;
    public GameObject UICar;
    public GameObject UIGiftBox;
    public GameObject UIGiftBoxHolder;
    public Animator UIGiftBoxAnimator;
    public ParticleSystem particle;
    
    bool isFinished = false;
    /// <summary>
    /// False while the opening sequence runs, which blocks both a second OpenGiftBox and Back.
    /// </summary>
    bool isToClose = true;


    ItemInfo info = null;
    void OnEnable()
    {
        Instance = this;
        StartCoroutine(ShowGiftBox());
        ScoreManager.Instance.rubyParent.SetActive(false);
    }
    void OnDisable()
    {
        Instance = null;
    }

    IEnumerator ShowGiftBox()
    {
        UIGiftBox.SetActive(true);
        StartCoroutine(Actions.Move(UICar, Vector3.zero, 0.2f));
        yield return new WaitForSeconds(0.17f);

        // Starts 0.17 s into the 0.2 s move, so the squash to 0.9 by 1 overlaps the car's arrival,
        // then springs back to 1 over 0.1 s.
        yield return StartCoroutine(Actions.ZoomTo(UICar, new Vector2(0.9f, 1f), 0.1f));
        yield return StartCoroutine(Actions.ZoomTo(UICar, new Vector2(1f, 1f), 0.1f));
    }
    public void OpenGiftBox()
    {
        if (isToClose)
        {
            isToClose = false;
            StartCoroutine(StartToOpen());
        }
    }

    IEnumerator StartToOpen()
    {
        UIBackButton.SetActive(false);
        UIUseCoinButton.SetActive(false);
        UIGiftBox.transform.parent = transform;
        yield return StartCoroutine(Actions.Move(UICar, new Vector2(20, 0), 0.2f));
        StartCoroutine(Actions.Move(UIGiftBox, Vector2.zero, 0.2f));
        StartCoroutine(Actions.ZoomTo(UIGiftBoxHolder, new Vector2(1.5f, 1.5f), 0.2f));
        // The car exits at -850 while the box moves to the centre and grows to 1.5 scale at the
        // same time.
        yield return StartCoroutine(Actions.Move(UICar, new Vector2(-850, 0), 0.2f));
        UIGiftBoxAnimator.SetTrigger("triggerToOpen");
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        particle.Play();
        UIGiftBox.SetActive(false);
        ShowcaseCharacter();

        UIBackButton.SetActive(true);
        isToClose = true;
        isFinished = true;
    }

    private void ShowcaseCharacter()
    {
       
    }

    public void Back()
    {
        if (isToClose)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.button);
            if (info!=null)
            {
                PurchaseManager.Instance.Select(info, true);
            }
            ScoreManager.Instance.rubyParent.SetActive(true);
        }
    }
}
