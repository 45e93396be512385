/*
 * Drives a two-clawed character that swings between pins, with one hand pivot hinged to a pin and
 * the other hanging loose. LockHand, reached from hand triggers, picks which pivot holds and
 * connects that pivot's second HingeJoint2D to the pin. LeftControl lets go and pushes the loose
 * hand up. RightControl queues a push that FixedUpdate applies on each physics step while the
 * button is held. Update polls the on-screen buttons, keeps the held hand on its pin, and ends the
 * level when the body falls below y = -2; copies with isPlayer false skip input and only animate.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour {

    public bool isPlayer = true;
    public GameControl gc;
    public BodyControl bc;
    public Transform body;
    public float startForce = 20;
    public float upForce = 20;
    public float upImpulse = 20;
    public Transform LeftHandPivot;
    public Transform RightHandPivot;
    public bool lockPos;
    public string[] skins;
    public string currentSkin;

    private bool addForce;
    private Transform LockPin;
    private Transform LockPivot;
    private Transform LoosePivot;
    private bool PlayerLock;
    private bool PlayerLocking;
    private bool ControlsBlock;
    private bool PlayerImpulsing;
    private int debugCount;
    private tk2dSprite bodySprite;
    private tk2dSprite lockClawSprite;
    private tk2dSprite looseClawSprite;

	// Use this for initialization
	void Start () {

	}

    void OnEnable() {       
        // With no collider, a player's LockHand just makes the left pivot the held one and the
        // right the loose one, and it sets PlayerLock, which the next line clears.
        LockHand("left",null);
        PlayerLock = false;
        PlayerLocking = false;
        ControlsBlock = false;

        bodySprite = body.GetComponent<tk2dSprite>();

        // Copies with isPlayer false count as locked from the start, so Blink and IdleClaw animate
        // them.
        if(!isPlayer) {
            PlayerLock = true;
            lockClawSprite = RightHandPivot.parent.GetComponent<tk2dSprite>();
            looseClawSprite = LeftHandPivot.parent.GetComponent<tk2dSprite>();
        }

        setSkin(currentSkin);
        StartCoroutine(Blink());
        StartCoroutine(IdleClaw());
    }

	// Update is called once per frame
	void Update () {

        if(!isPlayer) return;

        VCButtonBase leftbutton = VCButtonBase.GetInstance("LeftControl");

        if(leftbutton != null && leftbutton.Pressed) {
            LeftControl();
        } else {
            // ControlsBlock is cleared only while the left button is up, so each press releases
            // the grip once.
            ControlsBlock = false;
        }

        VCButtonBase rightbutton = VCButtonBase.GetInstance("RightControl");
        
        if(rightbutton != null && rightbutton.Pressed) {
            RightControl();
        } else {
            if(PlayerImpulsing) {
                // When the right button is let go, the body returns to frame 0 only if the
                // character still holds a pin.
                if(PlayerLock)
                    setSprite(bodySprite,currentSkin,0);
                PlayerImpulsing = false;
            }
        }

        // While locked and the pivot's second hinge is disabled, the claw is snapped to the pin
        // every frame; the pivot needs at least two HingeJoint2D components.
        if(LockPin != null && PlayerLock && !(LockPivot.GetComponents<HingeJoint2D>()[1].enabled)) {
            LockPivot.parent.transform.position = LockPin.position;
        }

        if(body.transform.position.y < -2) {
            SoundManager.PlaySFX(gc.gameObject, "GameOver", false);
            gc.setEndLevel();
            Destroy(this.gameObject);
        }
	}

    void FixedUpdate() {
        if(!isPlayer) return;

        if(addForce) {
            // Update sets addForce on every frame the right button is held, so the push repeats
            // each step; for example upForce 20 gives a force of 2000.
            LoosePivot.parent.transform.rigidbody2D.AddForce(Vector2.up*(upForce * 100));
            addForce = false;
        }
    }

    #region misc

    /// <summary>
    /// Applies frame 0 to the body, frame 4 to both claws and frame 6 to their parents; copies with
    /// isPlayer false also get frame 6 one level higher.
    /// </summary>
    public void setSkin(string skinName) {
        currentSkin = skinName;

        setSprite(body.GetComponent<tk2dSprite>(),currentSkin,0);
        setSprite(RightHandPivot.parent.GetComponent<tk2dSprite>(),currentSkin,4);
        setSprite(LeftHandPivot.parent.GetComponent<tk2dSprite>(),currentSkin,4);
        setSprite(RightHandPivot.parent.parent.GetComponent<tk2dSprite>(),currentSkin,6);
        setSprite(LeftHandPivot.parent.parent.GetComponent<tk2dSprite>(),currentSkin,6);
        if(!isPlayer) {
            setSprite(RightHandPivot.parent.parent.parent.GetComponent<tk2dSprite>(),currentSkin,6);
            setSprite(LeftHandPivot.parent.parent.parent.GetComponent<tk2dSprite>(),currentSkin,6);
        }
    }

    /// <summary>
    /// Waits 0.5 to 10 seconds, shows frame 1 for 0.2 s if locked and not pushing, then starts a
    /// fresh copy of itself to keep looping.
    /// </summary>
    public IEnumerator Blink() {
        yield return new WaitForSeconds(Random.Range(0.5f,10));
        if(PlayerLock && !PlayerImpulsing) {
            setSprite(bodySprite,currentSkin,1);
            yield return new WaitForSeconds(0.2f);
            setSprite(bodySprite,currentSkin,0);
        }
        StartCoroutine(Blink());
    }

    /// <summary>
    /// Every 0.5 to 5 seconds while locked, it flips the loose claw between frames 5 and 4 at 0.1 s
    /// steps; copies with isPlayer false flip both claws.
    /// </summary>
    public IEnumerator IdleClaw() {
        yield return new WaitForSeconds(Random.Range(0.5f,5));
        if(looseClawSprite != null && PlayerLock) {
            setSprite(looseClawSprite,currentSkin,5);
            if(!isPlayer) 
                setSprite(lockClawSprite,currentSkin,5);
            yield return new WaitForSeconds(0.1f);
            setSprite(looseClawSprite,currentSkin,4);
            if(!isPlayer) 
                setSprite(lockClawSprite,currentSkin,4);
            yield return new WaitForSeconds(0.1f);
            setSprite(looseClawSprite,currentSkin,5);
            if(!isPlayer) 
                setSprite(lockClawSprite,currentSkin,5);
            yield return new WaitForSeconds(0.1f);
            setSprite(looseClawSprite,currentSkin,4);
            if(!isPlayer) 
                setSprite(lockClawSprite,currentSkin,4);
        }
        StartCoroutine(IdleClaw());
    }
    #endregion

    #region player controls methods

    public void LeftControl() {
        // Ignored before the hands are assigned, while no claw holds a pin, while the button is
        // still held from the last release, or during LockHand.
        if(LockPivot == null || !PlayerLock || ControlsBlock || PlayerLocking)
            return;

        SoundManager.PlaySFX(this.gameObject, "Loose", false, 0f, 0.5f);

        // This stops a held button from repeating the release; Update clears it when the button
        // goes up.
        ControlsBlock = true;

        PlayerLock = false;

        // This pairs with the StopCount call in LockHand.
        bc.StartCount();

        // Deactivating the held pivot frees the body from the pin, and the loose hand gets a
        // single push of upImpulse times 100.
        LockPivot.gameObject.SetActive(false);
        LoosePivot.parent.transform.rigidbody2D.AddForce(Vector2.up*(upImpulse * 100));

        setSprite(bodySprite,currentSkin,3);
        if(lockClawSprite != null)
            setSprite(lockClawSprite,currentSkin,4);
    }
    /// <summary>
    /// This works only while a pin is held; the sprite change and sound happen on the first frame
    /// of a press, because Update clears PlayerImpulsing when the button goes up.
    /// </summary>
    public void RightControl() {
        if(!PlayerLock) return;
        addForce = true;

        if(PlayerImpulsing == false) {
            PlayerImpulsing = true;
            setSprite(bodySprite,currentSkin,2);
            SoundManager.PlaySFX(this.gameObject, "Impulse", false);
        }        
    }

    public void LockHand(string Hand, Collider2D newPivot) {
        // Only a free-swinging player can grab a pin, so a second pin reached while locked is
        // ignored.
        if(!isPlayer || PlayerLock || PlayerLocking)
            return;

        PlayerLock = true;
        PlayerLocking = true;

        // This runs on every lock that gets past the guard, including the OnEnable call with no
        // pin.
        bc.StopCount();
        gc.SaveScore();

        // "left" makes the left pivot the held one; any other value picks the right.
        if(Hand == "left") {
            LockPivot = LeftHandPivot;
            LoosePivot = RightHandPivot;
        } else {
            LockPivot = RightHandPivot;
            LoosePivot = LeftHandPivot;
        }
        if(newPivot != null) {
            // LockPin is what Update uses to keep the claw on the pin.
            LockPin = newPivot.transform;
            
            LockPivot.position = newPivot.transform.position;

            LoosePivot.gameObject.SetActive(false);

            LockPivot.gameObject.SetActive(true);
            HingeJoint2D[] hjArray = LockPivot.GetComponents<HingeJoint2D>();
            // Only the second hinge is connected to the pin's rigidbody; index 1 is the one Update
            // checks.
            hjArray[1].connectedBody = newPivot.rigidbody2D;

            lockClawSprite = LockPivot.parent.GetComponent<tk2dSprite>();
            looseClawSprite = LoosePivot.parent.GetComponent<tk2dSprite>();
            setSprite(bodySprite,currentSkin,0);
            setSprite(lockClawSprite,currentSkin,5);

            SoundManager.PlaySFX(this.gameObject, "Lock", false);
        }

        // PlayerLocking is true only while this method runs.
        PlayerLocking = false;
    }
    #endregion

    public void StartJump() {
        // The body becomes dynamic, and the left claw gets an upward impulse of startForce.
        body.rigidbody2D.isKinematic = false;
        LeftHandPivot.parent.transform.rigidbody2D.AddForce(Vector2.up*startForce,ForceMode2D.Impulse);
    }
    private void setSprite(tk2dSprite sprite,string name,int num) {
        if(sprite == null) return;

        // The sprite is looked up by skin and frame, so skin "default" with frame 3 uses
        // "default/3".
        sprite.spriteId = sprite.GetSpriteIdByName(name+"/"+num);        
    }

    public void ShowDebug(object message) {
        debugCount++;
    }
}
