using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.FirstPerson
{
	/// <summary>
	/// Walks, runs and jumps the player's CharacterController by the virtual input, and turns it
	/// and its camera by the look axes.
	/// </summary>
	[RequireComponent(typeof(CharacterController))]
	public class FirstPersonController : MonoBehaviour
	{
		public float walkSpeed = 5f;
		public float runSpeed = 10f;
		public float jumpSpeed = 8f;
		public float gravity = 20f;
		public Transform cameraTransform;
		private CharacterController charCont;
		private float verticalSpeed;

		void Start()
		{
			charCont = GetComponent<CharacterController>();
		}

		void Update()
		{
			float speed = CrossPlatformInputManager.GetButton("Run") ? runSpeed : walkSpeed;
			Vector3 move = transform.rotation * new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0f, CrossPlatformInputManager.GetAxis("Vertical")) * speed;
			if (charCont.isGrounded)
			{
				verticalSpeed = 0f;
				if (CrossPlatformInputManager.GetButtonDown("Jump"))
				{
					verticalSpeed = jumpSpeed;
				}
			}
			verticalSpeed -= gravity * Time.deltaTime;
			move.y = verticalSpeed;
			charCont.Move(move * Time.deltaTime);

			transform.Rotate(0f, CrossPlatformInputManager.GetAxis("Mouse X"), 0f);
			cameraTransform.Rotate(-CrossPlatformInputManager.GetAxis("Mouse Y"), 0f, 0f);
		}

		// The Speed perks and the astronaut's Superjump, as ChangeCharacter's ability texts state them.
		public void setCharacter(int character)
		{
			//+20% speed
			if (character == 7 || character == 12 || character == 14 || character == 16 || character == 25 || character == 29)
			{
				walkSpeed *= 1.2f;
				runSpeed *= 1.2f;
			}
			//+40% speed
			if (character == 20)
			{
				walkSpeed *= 1.4f;
				runSpeed *= 1.4f;
			}
			//-10% speed
			if (character == 5 || character == 21 || character == 26)
			{
				walkSpeed *= 0.9f;
				runSpeed *= 0.9f;
			}
			//superjump
			if (character == 19)
			{
				jumpSpeed *= 1.5f;
			}
		}
	}
}
