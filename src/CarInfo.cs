/*
 * Player car type that GameManager activates and announces.
 */
using UnityEngine;

public class CarInfo : CarBaseModel
{
    private Animator _animator;


    void Start()
    {
         
    }
}
