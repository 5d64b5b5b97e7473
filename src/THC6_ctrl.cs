/*
 * Drives a character with a CharacterController and an Animator from keyboard and mouse input, one
 * frame at a time in Update. Number keys and several action keys switch between an idle and a
 * battle mode, which sets both the Animator's battle parameter and the speed multiplier, while
 * other keys write action codes to the moving parameter. Movement then applies forward/back speed,
 * yaw turning and accumulated gravity through controller.Move.
 */
using UnityEngine;

public class THC6_ctrl : MonoBehaviour
{
    public float speed = 6.0f;
    /// <summary>
    /// The Inspector value is the battle-mode multiplier; Start copies it to r_sp and resets this
    /// field to 1, after which it holds the multiplier currently in use.
    /// </summary>
    public float runSpeed = 3.0f;
    public float turnSpeed = 60.0f;
    public float gravity = 20.0f;

    private Vector3 moveDirection = Vector3.zero;
    private Animator anim;
    private CharacterController controller;

    private int battle_state;
    private float r_sp;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
        r_sp = runSpeed;
        battle_state = 0;
        runSpeed = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // IDLE
        if (Input.GetKey("1"))
        {
            anim.SetInteger("battle", 0);
            battle_state = 0;
            runSpeed = 1.0f;
        }
        // BATTLE
        if (Input.GetKey("2"))
        {
            anim.SetInteger("battle", 1);
            battle_state = 1;
            runSpeed = r_sp;
        }

        // No Root Motion 
        // 캐릭터 컨트롤러를 이용해서 움직임
        // 앞, 뒤로 걷기
        if (Input.GetKey("up")) { anim.SetInteger("moving", 1); }
        else { anim.SetInteger("moving", 0); }
        // moving is cleared to 0 every frame unless up is held, and later checks in the same frame
        // can still overwrite it; holding down forces the walking multiplier of 1 each frame, and
        // releasing it restores the current mode's value.
        if (Input.GetKey("down"))
        {
            anim.SetInteger("moving", 12);
            runSpeed = 1.0f;
        }
        if (Input.GetKeyUp("down"))
        {
            if (battle_state == 0) { runSpeed = 1.0f; }
            else if (battle_state > 0) { runSpeed = r_sp; }
        }
        if (Input.GetMouseButtonDown(0)) { anim.SetInteger("moving", 2); }
        if (Input.GetMouseButtonDown(1)) { anim.SetInteger("moving", 3); }
        if (Input.GetMouseButtonDown(2)) { anim.SetInteger("moving", 4); }
        if (Input.GetKeyDown("space")) { anim.SetInteger("moving", 6); }
        if (Input.GetKeyDown("c")) { anim.SetInteger("moving", 7); }
        if (Input.GetKeyDown("y"))
        {
            anim.SetInteger("battle", 1);
            battle_state = 1;
            runSpeed = r_sp;
            anim.SetInteger("moving", 5);
        }
        if (Input.GetKeyDown("u"))
        {
            battle_state = 1;
            runSpeed = r_sp;
            anim.SetInteger("battle", 1);
            if (Random.Range(0, 2) == 1)
            {
                anim.SetInteger("moving", 8);
            }
            else
            {
                anim.SetInteger("moving", 9);
            }
        }
        if (Input.GetKeyDown("k"))
        {
            anim.SetInteger("battle", 1);
            battle_state = 1;
            runSpeed = r_sp;
            anim.SetInteger("moving", 15);
        }
        if (Input.GetKeyDown("i"))
        {
            anim.SetInteger("moving", 13);
        }
        if (Input.GetKeyDown("o"))
        {
            anim.SetInteger("moving", 14);
        }

        // 키보드의 위/아래 방향키를 이용해서 캐릭터를 앞/뒤로 움직인다.
        if (controller.isGrounded)
        {
            // Example: speed 6 with full Vertical input gives 6 units/s when idle and 18 in battle
            // with runSpeed 3, and a negative axis moves backward; turning is applied only while
            // grounded.
            moveDirection = transform.forward * Input.GetAxis("Vertical") * speed * runSpeed;
            float turn = Input.GetAxis("Horizontal");
            transform.Rotate(0, turn * turnSpeed * Time.deltaTime, 0);
        }
        // 중력 적용
        moveDirection.y -= gravity * Time.deltaTime;
        // Horizontal motion is only recomputed on the ground, so in the air the last velocity
        // carries over and y keeps growing downward by gravity per second.
        controller.Move(moveDirection * Time.deltaTime);
    }
}
