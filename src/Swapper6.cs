using UnityEngine;

public class Swapper6 : MonoBehaviour {

public int index =0;
public Texture btn_tex;
public GameObject[] character;

/// <summary>
/// character must hold at least one entry, or character[0] throws.
/// </summary>
void Awake () {
 // 캐릭터 배열 몽땅 꺼주고 시작하기
    foreach (GameObject g in character) {
        g.SetActive(false);
    }
 
 // 배열의 첫 번째 캐릭터 켜기
    character[0].SetActive(true);
}

void OnGUI () {
  // This uses the same rectangle as Swapper3, so the two buttons overlap.
  if (GUI.Button(new Rect(Screen.width - 70-75-75, 0, 70, 70), btn_tex)) {

     // 현재 캐릭터 끄기
        character[index].SetActive(false);
   
     // index의 캐릭터 번호넘어가기
        index++;
        // The modulo wraps the last model back to the first.
        index %= character.Length;
   
     // index 에 해당하는 캐릭터 켜주기
        character[index].SetActive(true);
  }
}
} 
