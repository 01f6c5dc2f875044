/*
 * Runs a badminton match scene: menus, pause, quit and settings dialogs, match outcomes, serve
 * layout, opponent setup and the sound setting. Awake records where the movable objects start and
 * stores the static instance, and Start resets the court and applies the saved sound choice. Each
 * rally ends in foulFrom, which shows the win or lose dialog once a score equals winningScore, or
 * else starts a coroutine that places the ball and players for the next serve. The scores are
 * static and are only zeroed and compared here. PlayerPrefs keys "sound" and "match" keep the
 * sound toggle and tournament progress between sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Groups the dialog roots so they serialize as one block on the manager.
/// </summary>
[System.Serializable]
public class Dialogs {
  public GameObject youWinDialog,youLoseDialog,pauseDialog,quitDialog,settingDialog;
}
public class GameManager : MonoBehaviour {
  public bool isLoading;

  public GameObject pausedAdsGameObject,failedAdsGameObject,CompletedAdsGameObject;
  public Material opponentMaterial;
  public Texture[] opponentTextures;
  public GameObject cameraMain,promoCamera;
  public AudioSource hitAudioSource,cheeringAudio;
  public float[] opponentSpeeds;
  public GameObject GamePointTextObject;
  public string[] opponentNames;
  public Dialogs dialogs;
  public GameObject MainMenu,MenuPenelSet,ModeSelection,gamePlayUI, soundOn, soundOff;
  public GameObject StorePanel, racketsPanel, costumesPanel, loadingPanel;
  public Button racketsBtn,costumesBtn;
  /// <summary>
  /// Static, so the same values are seen through any reference; foulFrom only compares them, so
  /// they must already hold the new score when it is called.
  /// </summary>
  public static int playerScore,opponentScore;
  public int winningScore = 10;
  public Text playerScoreTxt, opponentScoreTxt  , opponentName;
  /// <summary>
  /// Assigned in Awake so other scripts can reach the scene's manager through the class.
  /// </summary>
  public static GameManager gameMangaerScript;
  public bool isPaused;
  public Text infoText;
 public GameObject[] moveAbleObjects;
    public List<Vector3> positions;
      public bool testing;
      public int speedRandomMax = 5;
  public GameObject ball,ImpactPoint;
  public Transform forceDirection;
  public float force = 50;
/// <summary>
/// Static, so the mode chosen by friendlyMatch or tournament keeps its value for the whole run of
/// the application.
/// </summary>
public static bool _isATournament=false;
  public GameObject player,opponent;
  public float multiplier;
    
void Awake () {
    // Stores the first GameManager on this object in the static field.
    gameMangaerScript = GetComponent<GameManager>();
    foreach (var moveAbleObject in moveAbleObjects)
    {
        // Entry i of positions holds the Awake-time position of moveAbleObjects[i]; the list must
        // already exist, since Add on a null list throws.
        positions.Add(moveAbleObject.transform.position);
    }
}

void Start () {
    resetMethod();
    StartCoroutine(bannerCoroutine());
    // On first run there is no "sound" key, so sound defaults to on and the check below reads 1.
    if (!PlayerPrefs.HasKey("sound"))
    {
        PlayerPrefs.SetInt("sound", 1);
    }

    if (PlayerPrefs.GetInt("sound") == 0)
    {

        AudioListener.volume = 0;
        soundOn.SetActive(false);
        soundOff.SetActive(true);
    }
    else
    {
        AudioListener.volume = 1;
        soundOn.SetActive(true);
        soundOff.SetActive(false);
    }
}

    IEnumerator  bannerCoroutine()
    {
        // WaitForSeconds counts scaled time, which resetMethod has just set to 1, so the delay
        // runs out normally.
        yield return new WaitForSeconds(0.1f);
            AdsManager.Instance.showBanner2();
    }

    // Update is called once per frame
    void Update () {
// Reads the ball's velocity at this manager's position and the ball's drag every frame.
infoText.text=" Magnitude: "+ball.GetComponent<Rigidbody>().GetRelativePointVelocity(transform.position).magnitude+"Drag: "+ball.GetComponent<Rigidbody>().drag.ToString() ;
    // Escape is handled in priority order: mode selection goes back, the main menu closes settings
    // or toggles quit, an open quit dialog closes, an open pause dialog resumes, and anything else
    // pauses. It is ignored during the loading delay.
    if(Input.GetKeyDown(KeyCode.Escape) && !isLoading)
    {
        if(ModeSelection.activeSelf)
        {
                
                Back();
        }
        else if (MainMenu.activeSelf)
        {                  
                if(dialogs.settingDialog.activeSelf)
                {
                    setting();
                }
                else
                {
                    Quit();
                }
        }
        else if(dialogs.quitDialog.activeSelf)
        {
                dialogs.quitDialog.SetActive(false);
        }
        else if(dialogs.pauseDialog.activeSelf)
        {
                resume();
        }
        else
        {
                pauseMethod();    
        }
    }
}

public void shootMethod()
{
        // A kinematic body ignores forces, so it must be cleared before the impulse.
        ball.GetComponent<Rigidbody>().isKinematic = false;
        // Impulse mode changes the ball's momentum at once by force along forceDirection's forward
        // axis, 50 units by default.
        ball.GetComponent<Rigidbody>().AddForce(forceDirection.forward * force,ForceMode.Impulse);
}

public void pauseMethod()
{
        Instantiate(pausedAdsGameObject,Vector3.zero,Quaternion.identity);
        isPaused = true;
        dialogs.pauseDialog.SetActive(true);
        gamePlayUI.SetActive(false);
        // Time scale 0 freezes physics and every WaitForSeconds; resume sets it back to 1.
        Time.timeScale = 0;
}

public void resume()
{
        isPaused = false;
        dialogs.pauseDialog.SetActive(false);
        gamePlayUI.SetActive(true);
        Time.timeScale = 1;
}

public void resetMethod()
{
    // Cancels any pending foul, loading or banner coroutine so none can move players after the
    // reset.
    StopAllCoroutines();
    ball.GetComponent<Rigidbody>().isKinematic = true;
     player.GetComponent<Badminton>().myTurn = true;
    opponent.GetComponent<Badminton>().myTurn = false;
    playerScore       =  opponentScore =  0;
    opponentScoreTxt.text = playerScoreTxt.text = "0";
    dialogs.pauseDialog.SetActive(false);
    dialogs.youWinDialog.SetActive(false);
    dialogs.youLoseDialog.SetActive(false);
    opponent.GetComponent<Badminton>().randomIndex = 5;
    // Player-serve layout: the ball sits at the opponent's direction point 5, the player stands at
    // the same spot at height 3.06, and the opponent stands at the player's point 8.
    var pos = opponent.GetComponent<Badminton>().forceLookAtDirections[5].position;
    ball.transform.position = pos;
    pos.y = 3.06f;
    player.transform.position = pos;
    player.GetComponent<Badminton>().randomIndex = 8;
    pos = player.GetComponent<Badminton>().forceLookAtDirections[8].position;
    pos.y = 3.06f;
    opponent.transform.position = pos;
    isPaused            = false;
    Time.timeScale      = 1;
    ShotTimeActivator.readyToShot = true;
    dialogs.pauseDialog.SetActive(false);
    dialogs.youWinDialog.SetActive(false);
    dialogs.youLoseDialog.SetActive(false);
    // The gameplay UI is shown only when the main menu is hidden.
    gamePlayUI.SetActive(!MainMenu.activeSelf);
}

public void abc()
{
}

public void deletePrefsMethod()
{
    PlayerPrefs.DeleteAll();
}

/// <summary>
/// him is compared with "player" and "opponent"; the win checks run first, so a finished match
/// shows its dialog and skips the serve reset. Any other string does nothing beyond the cheer and
/// idle animations.
/// </summary>
public void foulFrom(string him)
{
    cheeringAudio.Play();
    player.GetComponent<AnimationController>().idle();
    opponent.GetComponent<AnimationController>().idle();
    if(playerScore == winningScore)
    {
        dialogs.youWinDialog.SetActive(true);
        Instantiate(CompletedAdsGameObject,Vector3.zero,Quaternion.identity);
        gamePlayUI.SetActive(false);
                                       
        if(_isATournament)
        {
            // Moves the tournament ladder on by one, back to the first opponent after the last.
            // nextCoroutine uses this count to index opponentNames and opponentTextures.
            PlayerPrefs.SetInt("match",(PlayerPrefs.GetInt("match",0)+1) % opponentNames.Length);
        }
       
    }
    else if(opponentScore == winningScore)
    {
                                        
        dialogs.youLoseDialog.SetActive(true);
        Instantiate(failedAdsGameObject,Vector3.zero,Quaternion.identity);
        gamePlayUI.SetActive(false);
    }
    else if(him == "player")
    {
        StartCoroutine(playerFoulCoroutine());
    }
    else if(him == "opponent")
    {
        StartCoroutine(opponentFoulCoroutine());
    }
}

public void tournamentNext()
{
    // After a tournament win, reset then Next loads the opponent chosen by the updated "match"
    // count; a friendly match returns to the menu.
    if(_isATournament)
    {
        resetMethod();
        Next();
        dialogs.youWinDialog.SetActive(false);
    }
    else
    {
       menuButton();
    }
}

IEnumerator playerFoulCoroutine()
{
        yield return new WaitForSeconds(1);
        // Runs one scaled second after the foul, and then points the camera at the opponent's
        // serve point.
        CameraMove.cameraMoveScript.target = opponent.GetComponent<Badminton>().forceLookAtDirections[5];
        // Lays out the ball and both players for the opponent's serve.
        ball.GetComponent<Rigidbody>().isKinematic = true;
        player.GetComponent<Badminton>().randomIndex = 8;
        var pos = player.GetComponent<Badminton>().forceLookAtDirections[8].position;
        ball.transform.position = pos;
        pos.y = 3.06f;
        opponent.transform.position = pos;
        pos =opponent.GetComponent<Badminton>().forceLookAtDirections[5].position;
        pos.y = 3.06f;
        player.transform.position = pos;
        player.GetComponent<Badminton>().myTurn = false;
        opponent.GetComponent<Badminton>().myTurn = true;
        // Uses the literal 9, one below the default winningScore of 10.
        if(opponentScore == 9){
            GamePointTextObject.SetActive(true);
        }
        yield return new WaitForSeconds(2);
        GamePointTextObject.SetActive(false);
        if(opponentScore == 9){
             yield return new WaitForSeconds(0.5f);
        }
        isPaused = false;
        // Calls the opponent's trigger handler directly with the ball's collider, so the opponent
        // serves without a physical contact.
        opponent.GetComponent<Opponent>().OnTriggerEnter(ball.GetComponent<Collider>());
}
IEnumerator opponentFoulCoroutine()
{
     yield return new WaitForSeconds(1);
     
     // Lays out the ball and both players for the player's serve.
    ball.GetComponent<Rigidbody>().isKinematic = true;
     opponent.GetComponent<Badminton>().randomIndex = 5;
    var pos = opponent.GetComponent<Badminton>().forceLookAtDirections[5].position;
    ball.transform.position = pos;
    pos.y = 3.06f;
    player.transform.position = pos;
    pos = player.GetComponent<Badminton>().forceLookAtDirections[8].position;
    pos.y = 3.06f;
    opponent.transform.position = pos;
    opponent.GetComponent<Badminton>().myTurn = false;
    player.GetComponent<Badminton>().myTurn = true;
    if(playerScore == 9){
     GamePointTextObject.SetActive(true);
     yield return new WaitForSeconds(2);
     GamePointTextObject.SetActive(false);
    }
     // A zero wait still yields, so the lines below run on a later frame.
     yield return new WaitForSeconds(0);
     isPaused = false;
     // The camera is retargeted only after any game point display has finished.
     CameraMove.cameraMoveScript.target = opponent.GetComponent<Badminton>().forceLookAtDirections[5];
}

public void menuButton()
{
    resetMethod();
    gamePlayUI.SetActive(false);
    MainMenu.SetActive(true);
    dialogs.pauseDialog.SetActive(false);
    dialogs.youWinDialog.SetActive(false);
    dialogs.youLoseDialog.SetActive(false);
}

public void modeSelection()
{
   
}

public void friendlyMatch()
{
    AdsManager.Instance.ShowAdmobHeyzap();
    _isATournament= false;
    gamePlayUI.SetActive(true);
}

public void tournament()
{
    AdsManager.Instance.ShowAdmobHeyzap();
    _isATournament= true;
    gamePlayUI.SetActive(true);
}

public void Play()
{
    MainMenu.SetActive(false);
    ModeSelection.SetActive(true);
}

IEnumerator nextCoroutine()
{
    // isLoading stops Update from acting on Escape for the 1.5 s wait.
    isLoading = true;
    ModeSelection.SetActive(false);
    loadingPanel.SetActive(true);
    print("TimeScale: "+Time.timeScale);
    yield return new WaitForSeconds(1.5f); 
    print("TimeScale1: "+Time.timeScale);
    AdsManager.Instance.HideAdmobInterstitial();
    loadingPanel.SetActive(false);
    gamePlayUI.SetActive(true);
    isLoading = false;
   
    if (_isATournament)
    {
        // The saved "match" count indexes both arrays. For example, match 3 gives speedRandomMax
        // 4; match 7 gives 6 and sets opponent speed 4; match 8 sets speed 4 and leaves
        // speedRandomMax as it was.
        opponentName.text = opponentNames[PlayerPrefs.GetInt("match", 0)];
        opponentMaterial.mainTexture = opponentTextures[PlayerPrefs.GetInt("match", 0)];
        if(PlayerPrefs.GetInt("match",0) >= 7)
        {
            opponent.GetComponent<Badminton>().speed = 4;
        }
        if(PlayerPrefs.GetInt("match",0) <= 2)
        {
          speedRandomMax = 2;
        }
        else if(PlayerPrefs.GetInt("match",0) > 2 && PlayerPrefs.GetInt("match",0) <= 4)
        {
          speedRandomMax = 4;
        }
        else if(PlayerPrefs.GetInt("match",0) > 4 && PlayerPrefs.GetInt("match",0) <= 7)
        {
          speedRandomMax = 6;
        }
      
    }
    else
    {
        // The integer form of Random.Range excludes its maximum, so each draw is 0 to 8, and the
        // name and texture are drawn independently.
        opponentName.text = opponentNames[Random.Range(0,9)];
        opponentMaterial.mainTexture = opponentTextures[Random.Range(0,9)];
        speedRandomMax = 2;
    }
}

    public void Next()
    {
        StartCoroutine(nextCoroutine());
    }

public void Back()
{
    MainMenu.SetActive(true);
    ModeSelection.SetActive(false);      
}

public void Quit()
{
        // Toggles the quit dialog; the menu panel is shown exactly when the dialog is hidden.
        dialogs.quitDialog.SetActive(!dialogs.quitDialog.activeSelf);
        MenuPenelSet.SetActive(!dialogs.quitDialog.activeSelf);

        if (dialogs.quitDialog.activeSelf)
        {
            // The rewarded video is requested only when the dialog has just opened, 0.2 s later.
            StartCoroutine(applovinCoroutine());
        }
}

    IEnumerator applovinCoroutine()
    {
            yield return new WaitForSeconds(0.2f);
            AdsManager.Instance.ShowApLovinRewardedVideo();
    }

public void quitYes()
{
        Application.Quit();
}

public void quitNo()
{
        dialogs.quitDialog.SetActive(false);
        MenuPenelSet.SetActive(true);
}

public void share()
{
        SocialNetworks.ShareURL("Badminton Fun 3D", "https://play.google.com/store/apps/details?id=com.badminton.fun.game");
}

public void more()
{
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
}

public void rateUs()
{
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.badminton.fun.game");
}

public void soundOnOf()
{
        // Start always creates the key, so this reads the stored choice and flips both the volume
        // and the saved value.
        if (PlayerPrefs.GetInt("sound")==0)
        {
            AudioListener.volume = 1;
            soundOn.SetActive(true);
            soundOff.SetActive(false);
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            AudioListener.volume = 0;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
            PlayerPrefs.SetInt("sound", 0);
        }
}

public void setting()
{
        // Same toggle pattern as Quit: the menu panel is hidden while settings are open.
        dialogs.settingDialog.SetActive(!dialogs.settingDialog.activeSelf);
        MenuPenelSet.SetActive(!dialogs.settingDialog.activeSelf);
}
public void cameraSwitch()
{
        // Exactly one of the two cameras stays active after each call.
        if(cameraMain.activeSelf)
            {
            cameraMain.SetActive(false);
            promoCamera.SetActive(true);
            }
        else
            {
            cameraMain.SetActive(true);
            promoCamera.SetActive(false);
            }
}
public void store()
{
    StorePanel.SetActive(!StorePanel.activeSelf);
}
public void racketButton()
{
        // The button of the open tab is disabled so it cannot be pressed again; costumeButton
        // mirrors this.
        racketsBtn.interactable = false;
        costumesBtn.interactable = true;
        racketsPanel.SetActive(true);
        costumesPanel.SetActive(false);
}
public void costumeButton()
{
        racketsBtn.interactable = true;
        costumesBtn.interactable = false;
        racketsPanel.SetActive(false);
        costumesPanel.SetActive(true);
}
}
