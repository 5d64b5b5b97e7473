using UnityEngine.EventSystems;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class thisSelectChar : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler, ISelectHandler, IDeselectHandler
{

    #region 리스트_값
    public bool thisluna;//루나가 다른캐릭인지 
    public bool select;
    public Image Back;//뒷이미지
    public Image Char;
    public Image[] skillicon;//캐릭터 스킬설명
    public GameObject Thisparent;

    public thisSelectChar otherchar;

    public Image NameUI;//이름
    public Image backeff;//뒤쪽이펙트
    public Image fronteff;//캐릭터의 머리위에 얼굴
    public Image door;//문
    public Button nextbtn;

    public Image charselect;
    public Image charshadow;

    public bool  thisnotexit;
    #endregion
    #region """"""
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!select && !otherchar.select)
        {
            selectchar();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!select && !thisnotexit) 
            if (!otherchar.select)
            notselcetAllchar();
        else
                otherchar.selectchar();
    }
    public void notselcetAllchar()
    {


        Material mat = Back.material;
        float offsetX = mat.GetFloat("_OffsetUvX");

        DOTween.To(
            () => offsetX,
            (float x) =>
            {
                offsetX = x;
                mat.SetFloat("_OffsetUvX", offsetX);
            },
            thisluna? 0.35f:-0.35f,
            0.5f // 0.5초 동안 변경
        );
        Back.DOColor(Color.gray, 0.5f);
        
        Char.GetComponent<RectTransform>().DOScale(1, 0.5f);
        Char.DOColor(Color.black, 0.5f);
        NameUI.DOColor(Color.white, 0.5f);
        NameUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.5f);

        foreach (Image image in skillicon)
        {
            image.DOColor(Color.white, 0.5f);
            image.transform.GetChild(1).GetComponent<Image>().DOColor(Color.white, 0.5f);
            image.raycastTarget = true;
        }
        backeff.DOColor(Color.clear, 0.5f);
        fronteff.DOColor(Color.clear, 0.5f);
        door.DOColor(Color.clear, 0.5f);

        //charselect

        charselect.DOColor(Color.white, 0.5f);
        charselect.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.5f);
        charshadow.transform.DOScale(0.85f, 0.5f);
        charshadow.DOColor(Color.clear, 0.5f);



        otherchar.notselcetAllchar_other();
    }
    public void notselcetAllchar_other()
    {

        Material mat = Back.material;
        float offsetX = mat.GetFloat("_OffsetUvX");

        DOTween.To(
            () => offsetX,
            (float x) =>
            {
                offsetX = x;
                mat.SetFloat("_OffsetUvX", offsetX);
            },
            thisluna ? 0.35f : -0.35f,
            0.5f // 0.5초 동안 변경
        );
        Back.DOColor(Color.gray, 0.5f);
        var charRect = Char.GetComponent<RectTransform>();
        backeff.DOColor(Color.clear, 0.5f);
        fronteff.DOColor(Color.clear, 0.5f);
        door.DOColor(Color.clear, 0.5f);
        charRect.DOScale(1, 0.5f);
        Char.DOColor(Color.black, 0.5f);
        NameUI.DOColor(Color.white, 0.5f);
        NameUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.5f);

       
        charshadow.DOColor(Color.clear, 0.5f);
        charshadow.transform.DOScale(0.85f, 0.5f);
        foreach (Image image in skillicon)
        {
            image.DOColor(Color.white, 0.5f);
            image.transform.GetChild(1).GetComponent<Image>().DOColor(Color.white, 0.5f);
            image.raycastTarget = true;
        }
    }
    public void selectchar()
    {
        if (thisluna)
        {

            Material mat = Back.material;
            float offsetX = mat.GetFloat("_OffsetUvX");

            DOTween.To(
                () => offsetX,
                (float x) =>
                {
                    offsetX = x;
                    mat.SetFloat("_OffsetUvX", offsetX);
                },
                0.15f,
                0.5f // 0.5초 동안 변경
            );
            Back.DOColor(Color.white, 0.5f);
            Char.GetComponent<RectTransform>().DOScale(1.1f, 0.5f);
            Char.DOColor(Color.white, 0.5f);
            NameUI.DOColor(Color.white, 0.5f);
            NameUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.5f);
            backeff.DOColor(Color.white, 0.5f);
            fronteff.DOColor(Color.white, 0.5f);
            door.DOColor(Color.white, 0.5f);
            Thisparent.transform.SetSiblingIndex(Thisparent.transform.parent.childCount - 1);
            foreach (Image image in skillicon)
            {
                image.DOColor(Color.white, 0.5f);
                image.transform.GetChild(1).GetComponent<Image>().DOColor(Color.white, 0.5f);
                image.raycastTarget = true;
            }

                
        }
        else
        {
            Material mat = Back.material;
            float offsetX = mat.GetFloat("_OffsetUvX");

            DOTween.To(
                () => offsetX,
                (float x) =>
                {
                    offsetX = x;
                    mat.SetFloat("_OffsetUvX", offsetX);
                },
                -0.15f,
                0.5f // 0.5초 동안 변경
            );
            Back.DOColor(Color.white, 0.5f);
            Char.GetComponent<RectTransform>().DOScale(1.1f, 0.5f);
            Char.DOColor(Color.white, 0.5f);
            NameUI.DOColor(Color.white, 0.5f);
            NameUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.5f);
            backeff.DOColor(Color.white, 0.5f);
            fronteff.DOColor(Color.white, 0.5f);
            door.DOColor(Color.white, 0.5f);
            Thisparent.transform.SetSiblingIndex(Thisparent.transform.parent.childCount - 1);

            foreach (Image image in skillicon)
            {
                image.DOColor(Color.white, 0.5f);
                image.transform.GetChild(1).GetComponent<Image>().DOColor(Color.white, 0.5f);
                image.raycastTarget = true;
            }
        }
        
        //charselect
        charselect.DOColor(Color.clear, 0.5f);
        charselect.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f);
        charshadow.DOColor(Color.white, 0.5f);
        charshadow.transform.DOScale(1.05f, 0.5f);
        otherchar.notselect();

    }
    public void btn()
    {
        if (!select)
        {
            selectchar();
            select = true;
            otherchar.select = false;
            nextbtn.interactable = true;
        }
        else 
        {
            notselcetAllchar();
            select = false;
            otherchar.select = false;
            nextbtn.interactable = false;
        }
        
    }
    public void notselect()
    {
        if (thisluna)
        {

            Material mat = Back.material;
            float offsetX = mat.GetFloat("_OffsetUvX");

            DOTween.To(
                () => offsetX,
                (float x) =>
                {
                    offsetX = x;
                    mat.SetFloat("_OffsetUvX", offsetX);
                },
                0.5f,
                0.5f // 0.5초 동안 변경
            );
            backeff.DOColor(Color.clear, 0.5f);
            fronteff.DOColor(Color.clear, 0.5f);
            door.DOColor(Color.clear, 0.5f);
            Back.DOColor(Color.gray, 0.5f);
            Char.DOColor(Color.black, 0.5f);
            NameUI.DOColor(Color.clear, 0.5f);
            NameUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f);
            Char.GetComponent<RectTransform>().DOScale(0.7f, 0.5f);
            foreach (Image image in skillicon)
            {
                image.DOColor(Color.clear, 0.5f);
                image.transform.GetChild(1).GetComponent<Image>().DOColor(Color.clear, 0.5f);
                image.raycastTarget = false;
            }
        }
        else
        {
            Material mat = Back.material;
            float offsetX = mat.GetFloat("_OffsetUvX");

            DOTween.To(
                () => offsetX,
                (float x) =>
                {
                    offsetX = x;
                    mat.SetFloat("_OffsetUvX", offsetX);
                },
                -0.5f,
                0.5f // 0.5초 동안 변경
            );
            backeff.DOColor(Color.clear, 0.5f);
            fronteff.DOColor(Color.clear, 0.5f);
            door.DOColor(Color.clear, 0.5f);
            Back.DOColor(Color.gray, 0.5f);
            Char.DOColor(Color.black, 0.5f);
            NameUI.DOColor(Color.clear, 0.5f);
            NameUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f);
            Char.GetComponent<RectTransform>().DOScale(0.7f, 0.5f);

            foreach (Image image in skillicon)
            {
                image.DOColor(Color.clear, 0.5f);
                image.transform.GetChild(1).GetComponent<Image>().DOColor(Color.clear, 0.5f);
                image.raycastTarget = false;
            }
        }
        charshadow.DOColor(Color.clear, 0.5f);
        charshadow.transform.DOScale(0.6f, 0.5f);

    }

    public void OnSelect(BaseEventData eventData)
    {
        if (!select && !otherchar.select)
        {
            selectchar();
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (!select)
            if (!otherchar.select)
                notselcetAllchar();
            else
                otherchar.selectchar();
    }

    #endregion
}
