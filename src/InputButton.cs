using UnityEngine;

public class InputButton
{
    public static bool ButtonDown(ButtonNames[] buttons)
    {
        // An empty array skips the loop and returns false; a null array throws.
        if (buttons.Length > 0)
        {
            foreach (ButtonNames btn in buttons)
            {
                // The enum member's name is passed as the Unity input-manager axis name, so each
                // ButtonNames member must match a configured axis exactly or Unity raises an
                // error.
                if (Input.GetButtonDown(btn.ToString()))
                {
                    return true; //Eğer bu tuşlardan biri yapılırsa true veriyor
                }
            }
        }
        return false;
    }

    public static bool ButtonDown(ButtonNames button)
    {
        if (Input.GetButtonDown(button.ToString())) // karaktere herhangi bir hareket komutu vererek ise true döndürüyor
        {
            return true;
        }
        return false;
    }

    public static bool Button(ButtonNames button)
    {
        if (Input.GetButton(button.ToString())) //karaktere herhangi bir defaya mahsus olmayan komut verildiğindi true döndürüyor, defaya mahsus olmayan daha kullanışlı (sürekli hareket ettirebilmek)
        {
            return true;
        }
        return false;
    }

    public static float Axis(ButtonNames button) // klavye giriş sağa sola gibi bir komutu vermesini sağlıyor.
    {
        // Unity smooths GetAxis, so the value eases toward -1..1 rather than jumping.
        return Input.GetAxis(button.ToString());
    }
}
