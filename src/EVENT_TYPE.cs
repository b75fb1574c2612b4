/// <summary>
/// The events that the scripts post through EventManager and listen to.
/// </summary>
public enum EVENT_TYPE
{
    BUTTON,     // 버튼을 눌렀을 때
    KEYPAD,     // 키패드를 눌렀을 때
    PHOTO,      // 사진 액자를 눌렀을 때
    MEMO,       // 메모를 눌렀을 때
    DEAD,       // 틀린 비밀번호 - 경보 카메라
    RESPONSE,   // 틀린 비밀번호 - 입력 지우기, 연기
    CORRECT,    // 정답
    NARRATE,    // 나레이션 출력
    WATER       // 물이 차오름
}
