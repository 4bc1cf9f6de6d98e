/*
 * Turns this object to follow input. After 0.3 s a coroutine runs once per frame. While the serial
 * port is open, the horizontal axis yaws the object and the vertical axis tilts it. Otherwise the
 * object looks toward the mouse position mapped into the canvas's local space.
 */
using System.Collections;
using UnityEngine;

public class SeguirRato : MonoBehaviour
{
    public Canvas _canvas;
    Vector2 posANT;
    
    void Start() => StartCoroutine(AnimSeguirRato());
private IEnumerator AnimSeguirRato()
{ 
    yield return new WaitForSeconds(0.3f);
    Vector2 output = Vector2.zero;
    Vector2 posNova = default;
    
    while(true)
    {
        if(Serial.portaAberta)
        {
            Vector3 posVirTra = new Vector3(TesteSerial.DevEixo("Vertical").DevEixo(), 0f, 0f);

            posNova.x = TesteSerial.DevEixo("Horizontal").DevEixo();
            this.transform.Rotate(0f, -posNova.x, 0f, Space.Self); 
            Vector3 posFinalRot = transform.localRotation.eulerAngles;
            posFinalRot.x += TesteSerial.DevEixo("Vertical").DevEixo() * 0.5f;
            // Quaternion.Lerp clamps its fraction, and 3*Time.time reaches 1 once a third of a
            // second has passed since startup, so from then on the rotation is set straight to
            // posFinalRot.
            transform.localRotation = Quaternion.Lerp(Quaternion.Euler(posVirTra),Quaternion.Euler(posFinalRot),3*Time.time); 
        }
        else
        {
            Vector3 posOrig = this.transform.position;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.transform as RectTransform, Input.mousePosition, _canvas.worldCamera, out output);
            // The canvas point is scaled 4x on x and 7x on y, then taken 40% of the way from the
            // object's position; LookAt treats the result as a world point.
            output.x*= 4;
            output.y*= 7;
            posNova = Vector2.Lerp(posOrig, output, 0.4f);
            this.transform.LookAt(posNova);
        }
        yield return new WaitForEndOfFrame();
    }
}
}
