using UnityEngine;
using System.Collections;

public class FillingIndicator : MonoBehaviour
{
    public Transform firstPersonCharCamera;
    private Transform cameraTransform;
    private Transform objectTransform;

    private GameObject playerPerson;

    void Start()
    {
        objectTransform = transform;
        cameraTransform = Camera.main.transform;

        playerPerson = GameManager.instance.playerPerson.gameObject;

        // Запуск корутины AlignSprite с помощью StartCoroutine
        StartCoroutine(AlignSprite());

        // Установка начального положения объекта
        objectTransform.forward = cameraTransform.forward;
    }

    // Корутина AlignSprite с ожиданием между обновлениями
    IEnumerator AlignSprite()
    {
        WaitForSeconds wfs = new WaitForSeconds(1.5f + Random.value);
        WaitForSeconds longWfs = new WaitForSeconds(10 + 3 * Random.value);

        while (true)
        {
            {
                // Выбор камеры в зависимости от активности игрока
                if (playerPerson.activeSelf)
                {
                    cameraTransform = firstPersonCharCamera;
                }
                else
                {
                    cameraTransform = Camera.main.transform;
                }

                // Обновление положения объекта
                objectTransform.forward = cameraTransform.forward;
            }

            // Проверка дистанции и ожидание
            if (Vector3.Distance(cameraTransform.position, objectTransform.position) < 90.0f)
            {
                yield return wfs; // Короткое ожидание
            }
            else
            {
                yield return longWfs; // Долгое ожидание для дистанции от 90.0f
            }
        }
    }

    private static bool alignNotLook = true;
}
