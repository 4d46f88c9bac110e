/*
 * Drives the character's Rigidbody from the horizontal and vertical input axes each frame. It
 * eases velocity toward the input direction, turns the character to face that direction, and
 * switches the animator between run and idle.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharacterMovement : MonoBehaviour
{
    [SerializeField] private float speed = 5f;
    [SerializeField] private float rotationSpeed = 5f;

    [SerializeField] private float lerpSpeed;
    
    private CharacterAnimatorController animatorController;
    private Vector3 velocity;
    private Rigidbody rb;
    
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        animatorController = GetComponent<CharacterAnimatorController>();
    }

    private void Update()
    {
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");
        
        // Normalizing keeps diagonal input at the same speed as straight input: (1,0,1) is scaled
        // to length 1 before being multiplied by speed.
        Vector3 newVelocity = new Vector3(horizontalInput, 0, verticalInput).normalized * speed;
        
        // Smooths both acceleration and stopping; a larger lerpSpeed reaches the target sooner,
        // and 0 leaves the velocity at zero.
        velocity = Vector3.Lerp(velocity, newVelocity, Time.deltaTime * lerpSpeed);
        
        rb.velocity = velocity;
        
        // Run or idle is chosen from the raw input rather than the smoothed velocity, so the
        // animation switches as soon as the keys are released, while the body still slides. The
        // check also keeps LookRotation from receiving a zero vector.
        if(newVelocity != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(newVelocity);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
            
            animatorController.PlayRun();
        }
        else
        {
            animatorController.PlayIdle();
        }
    }
}
