/*
 * Drives the Animator on this GameObject from the shared state in GlobalInfo.MainGameInfo. Each
 * frame, Update either zeroes the movement parameters while paused or copies movement speeds and
 * aim angle into the Animator. Each action handler sets an Animator bool, and a coroutine clears
 * it after a fixed wait and resets the matching global flag. Several actions also run
 * AnimationDelay, which keeps animActionFlag true for a set time. Awake must run before any other
 * method, since they all use the cached animator.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AnimationManager : MonoBehaviour {

    private Animator animator;
    /// <summary>
    /// Blocks new hit reactions from the moment one starts until Attacked finishes, four seconds
    /// later.
    /// </summary>
    private bool isHit = false;
    private CharacterController characterController;

    void Awake(){
        animator = GetComponent<Animator>();
        characterController = GetComponent<CharacterController>();
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
    }

    void Update()
    {
        // While paused, the movement parameters are zeroed every frame so the character idles;
        // VerAimAngle keeps its last value.
        if (GlobalInfo.MainGameInfo.pauseFlag)
        {
            animator.SetFloat("InputMagnitude", 0);
            animator.SetFloat("Vertical", 0);
            animator.SetFloat("Horizontal", 0);
        }
        else
        {
            SetAnimSpeed();
        }
    }

    void OnCharacterSitPressed()
    {
        // Toggles crouch, then clears the movement parameters so the character stands still while
        // the crouch transition plays.
        GlobalInfo.MainGameInfo.sitFlag = !GlobalInfo.MainGameInfo.sitFlag;

        if (GlobalInfo.MainGameInfo.sitFlag)
        {
            animator.SetBool("IsCrouch", true);
        }
        else
        {
            animator.SetBool("IsCrouch", false);
        }

        animator.SetFloat("InputMagnitude", 0);
        animator.SetFloat("Vertical", 0);
        animator.SetFloat("Horizontal", 0);

        // Runs the coroutine by name with a single argument, so animActionFlag stays true for one
        // second.
        StartCoroutine("AnimationDelay", 1.0f);

    }

    void OnCharacterMeleeAttacking()
    {
        GlobalInfo.MainGameInfo.meleeAttackingFlag = true;
        animator.SetBool("IsMelee", true);

        // Both coroutines wait one second, so IsMelee and animActionFlag clear at about the same
        // time.
        StartCoroutine(OnMeleeAttackingCoroutine());
        StartCoroutine(AnimationDelay(1.0f));
       
        
    }

    IEnumerator OnMeleeAttackingCoroutine()
    {
        yield return new WaitForSeconds(1.0f);
        animator.SetBool("IsMelee", false);
        GlobalInfo.MainGameInfo.meleeAttackingFlag = false;
    }

    void OnCharacterShotPressed()
    {
        animator.SetBool("IsShoot", true);
    }

    void OnCharacterShotReleased()
    {
        animator.SetBool("IsShoot", false);
    }

    void OnCharacterHit()
    {
        if (!isHit)
        {
			// With the Aoc weapon, hits are ignored and isHit stays false.
			if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc)
			{
				return;
			}
			
            isHit = true;
            animator.SetBool("IsHit", true);
            StartCoroutine("Attacked");
        }
    }

    IEnumerator Attacked()
    {
        // IsHit stays true for 1 s, then 3 more seconds pass before isHit resets, so any hit
        // within 4 s of the first is ignored.
        yield return new WaitForSeconds(1.0f);
        animator.SetBool("IsHit", false);

        yield return new WaitForSeconds(3.0f);
        isHit = false;
    }

    void OnCharacterReload()
    {
        StartCoroutine(OnCharacterReloadCoroutine());
    }

    void OnCharacterSwitchWeapon()
    {
        StartCoroutine(OnCharacterSwitchCoroutine());

        StartCoroutine(AnimationDelay(0.5f));
    }

    IEnumerator OnCharacterReloadCoroutine()
    {
        // The crouch state read here decides which bool is set and cleared; toggling crouch during
        // the wait does not change it.
        if (!GlobalInfo.MainGameInfo.sitFlag)
        {
            animator.SetBool("IsReload", true);

            yield return new WaitForSeconds(1.0f);

            animator.SetBool("IsReload", false);
            GlobalInfo.MainGameInfo.reloading = false;
        }
        else
        {
            animator.SetBool("IsCrouchReload", true);

            yield return new WaitForSeconds(1.0f);

            animator.SetBool("IsCrouchReload", false);
            GlobalInfo.MainGameInfo.reloading = false;
        }

        // This starts only after the 1 s reload wait, so animActionFlag turns on at the end of the
        // reload and stays on for one more second, two seconds after the call.
        StartCoroutine(AnimationDelay(1.0f));

    }

    IEnumerator OnCharacterSwitchCoroutine()
    {
        animator.SetBool("SwitchWeapon", true);

        yield return new WaitForSeconds(0.5f);

        animator.SetBool("SwitchWeapon", false);
        // Clears at 0.5 s, the same length as the AnimationDelay started alongside it.
        GlobalInfo.MainGameInfo.switchWeapon = false;
    }

    void SetAnimSpeed()
    {
        // Each axis is tested, so equal and opposite speeds (for example 1 and -1) still give
        // InputMagnitude 1.
        if (GlobalInfo.MainGameInfo.chHor_Speed != 0 || GlobalInfo.MainGameInfo.chVer_Speed != 0)
        {
            animator.SetFloat("InputMagnitude", 1);
        }
        else
        {
            animator.SetFloat("InputMagnitude", 0);
        }

        // The signed speeds are passed unchanged, so the sign sets the blend direction.
        animator.SetFloat("Vertical", GlobalInfo.MainGameInfo.chVer_Speed);
        animator.SetFloat("Horizontal", GlobalInfo.MainGameInfo.chHor_Speed);


        // When standing, only M4, Ak47 and Aoc update VerAimAngle from m4_vertAngle; other weapons
        // leave the previous value, and crouching forces it to 0.
        if (!GlobalInfo.MainGameInfo.sitFlag)
        {
            switch (GlobalInfo.MainGameInfo.currentWeaponType)
            {
                case GlobalInfo.WeaponType.M4:
                    animator.SetFloat("VerAimAngle", GlobalInfo.MainGameInfo.m4_vertAngle);
                    break;

                case GlobalInfo.WeaponType.Grenade:
                    break;

                case GlobalInfo.WeaponType.Ak47:
                    animator.SetFloat("VerAimAngle", GlobalInfo.MainGameInfo.m4_vertAngle);
                    break;

                case GlobalInfo.WeaponType.RPG:
                    break;

                case GlobalInfo.WeaponType.White_Eage:
                    break;

                case GlobalInfo.WeaponType.Aoc: 
                    animator.SetFloat("VerAimAngle", GlobalInfo.MainGameInfo.m4_vertAngle);
                    break;
                default:
                    break;
            }
        }
        else
        {
            animator.SetFloat("VerAimAngle", 0);
        }
    }

    /// <summary>
    /// Overlapping calls share one flag: each sets it true, and the first to finish sets it false
    /// even if a longer call is still running.
    /// </summary>
    IEnumerator AnimationDelay(float _tDelay)
    {
        GlobalInfo.MainGameInfo.animActionFlag = true;
        yield return new WaitForSeconds(_tDelay);
        ColliderSet();
        GlobalInfo.MainGameInfo.animActionFlag = false;
        
    }

    void OnCharacterGrenadeThrow()
    {
        // IsGrenade and animActionFlag both last one second.
        StartCoroutine(ThrowGrenade());

        StartCoroutine(AnimationDelay(1.0f));

    }

    IEnumerator ThrowGrenade()
    {
        animator.SetBool("IsGrenade", true);

        yield return new WaitForSeconds(1.0f);

        animator.SetBool("IsGrenade", false);

    }
    

    void ColliderSet()
    {
        if( GlobalInfo.MainGameInfo.sitFlag )
        {

        }
        else
        {
        }
    }
}
