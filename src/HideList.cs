using UnityEngine;
using UnityEngine.EventSystems;


//Отвечает за скрытие выпадающего списка
public class HideList : MonoBehaviour, IPointerDownHandler{

	//Срабатывает при клике в любом месте на холсте с этим скриптом 
	public void OnPointerDown(PointerEventData eventData) {
		// Hides the whole object this script is attached to.
		gameObject.SetActive(false);
	}
}
