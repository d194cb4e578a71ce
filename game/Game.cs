using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public int turn_count = 1;
    public int total_turn = 3;//количество собственно из ходов

    [System.NonSerialized]
    float minSwipeDistY, minSwipeDistX;//здесь ничего не задаётся 

    Vector2 startPos;
    //размера экрана
    int h, w;

    [Space(10)]
    public Camera cam;
    public Vector2 startPos_scl_0;
    public Vector2 startPos_scl_1;
    public float swipeDistVertical_scl;//дистанция свайпа
    public bool isScaling;
    public bool scl_stop;

    [Space(10)]
    public float swipeDistVertical;//произошло движение или нет = длина
    public Vector2 NowPos;//Позиция сейчас direction
    public Transform Rot_Obj;//цель/позиция призрака отряда
    public Transform Cam_Obj;//центр камеры

    public GameObject touchedObject;//главный отряд

    squad Squad_sel;

    public GameObject Rot_point_pref;//объект призрака отряда префаб 
    public RotObj Point;//объект призрака отряда 

    [Space(10)]
    public GameObject[] Player;//список игроков
    public GameObject[] Enemy;//список врагов\если AI 

    public bool turn_now;//если в ходу
    public int turn_p_soldier;//сколько отрядов сделали ходы
    public int turn_e_soldier;

    public bool Turn_p;//ход игрока? если false - ход противника
    //Выбор действий Атака\Защита
    public bool Can_controll_cam;
    public bool Can_attack;
    public bool Can_defecne;
    public Image Can_attack_button;
    public Image Can_defecne_button;
    //Баннер очереди действий игроки\противника
    public Sprite Banner_B;
    public Sprite Banner_R;
    public Image Banner;
    public Vector2 maxCamValue;//максимальное расстояние перемещения камеры
    public Text UI_turn;

    [Space(10)]
    //Объекты анимаций
    public GameObject Next_anim;
    public GameObject Won_anim;
    public Image Won_how;
    //Баннер победы какой стороны
    public Sprite Banner_B_how;
    public Sprite Banner_R_how;



    public bool End;
    public GameObject Pause;
    public GameObject End_gui;

    [Space(10)]
    public AudioClip click_clip;


    [Space(20)]
    //Если играет ИИ
    public bool AI;
    Collider2D[] Enemy_ai;
    public float AI_diff;//уровень сложности AI 1-100

    List<GameObject> Targets = new List<GameObject> { };
    List<GameObject> Targets_around = new List<GameObject> { };


    [Space(10)]
    //Очки в режиме ивента
    public bool Arena;
    public int Score;
    public Text Score_text;
    public Text Score_text_pause;

    [Space(10)]
    //Режим компании
    public bool Company;
    public int lvl_now;
    public int goal;

    public string[] goals;
    public Text Goal_text;
    //
    public Sprite Banner_R_deffet;
    public int need_enemies;
    public Transform[] Reinforcment_Points;
    List<int> numbers = new List<int> { };

    public SpawnSquad SpawnSrpt;

    public Cards cards;

    public bool Spawn_Cardstone;

    //Реклама
    [Space(10)]
    public Ad ad;

    //При заходе в игру
    // Use this for initialization
    void Start()
    {
        h = Screen.height;
        w = Screen.width;
        Can_attack = true;
        Can_attack_button.color = new Color(1f, 1f, 1f, 1f);
        Can_defecne_button.color = new Color(0.7f, 0.7f, 0.7f, 1f);

        UI_turn.text = "" + (this.total_turn + 1 - this.turn_count) + "/" + this.total_turn;//текст с номером Хода
        Turn_p = true;//ходит игрок первым
        if (Company == true)//в рижиме Company
        {
            Scene thisScene = SceneManager.GetActiveScene();
            lvl_now = thisScene.buildIndex;
            Goal_text.text = "Goal: " + goals[goal];
            Goal_text.gameObject.SetActive(true);
        }
        //в режиме ивента
        if (Arena == true)
        {
            SpawnSrpt.Reinforcment_Points = Reinforcment_Points;
            SpawnSrpt.Spawn_en();
        }
        ad = GameObject.Find("ad").GetComponent<Ad>();
        ad.RequestInterstitial();
    }

    //Кнопка Паузы
    public void Button_Pause()
    {
        Pause.SetActive(true);
        Time.timeScale = 0f;
        PlayAudioClip(click_clip, 1f);
        if (ad != null)
        {
            ad.DestroyAds();
        }
    }

    //Кнопка Продолжить после паузы
    public void Button_Continue()
    {
        Pause.SetActive(false);
        Goal_text.gameObject.SetActive(false);
        Goal_text.gameObject.SetActive(true);
        Time.timeScale = 1f;
        PlayAudioClip(click_clip, 1f);
        ad.RequestBanner();
    }

    //Кнопка Выйти
    public void Button_Exit()
    {
        Time.timeScale = 1f;

        if (Arena == true && Score > PlayerPrefs.GetInt("best"))
        {
            PlayerPrefs.SetInt("best", Score);
        }
        StartCoroutine(LoadScreen(0));
        PlayAudioClip(click_clip, 1f);
    }

    //Кнопка Рестарт
    public void Button_Restart()
    {
        if (ad != null)
        {
            ad.DestroyAds();
            ad.ShowInterstitial();
        }
        Scene thisScene = SceneManager.GetActiveScene(); // call this somewhere to get the scene data.
        Time.timeScale = 1f;
        if (Arena == true && Score > PlayerPrefs.GetInt("best"))
        {
            PlayerPrefs.SetInt("best", Score);
        }

        StartCoroutine(LoadScreen(thisScene.buildIndex));
        PlayAudioClip(click_clip, 1f);
    }

    //Кнопка Атака
    public void Button_Attack()
    {
        if (Can_attack == false)
        {
            Can_attack = true;
            Can_defecne = false;
            Can_attack_button.color = new Color(1f, 1f, 1f, 1f);
            Can_defecne_button.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        PlayAudioClip(click_clip, 1f);
    }

    //Кнопка Защита
    public void Button_Defence()
    {
        if (Can_defecne == false)
        {
            Can_defecne = true;
            Can_attack = false;
            Can_defecne_button.color = new Color(1f, 1f, 1f, 1f);
            Can_attack_button.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        PlayAudioClip(click_clip, 1f);
    }

    public void ButtonInitial()
    {
        Can_attack = true;
        Can_defecne = false;
        Can_attack_button.color = new Color(1f, 1f, 1f, 1f);
        Can_defecne_button.color = new Color(0.7f, 0.7f, 0.7f, 1f);
    }

    public void AddTurn()
    {
        if (this.turn_count > 1)
        {
            this.turn_count -= 1;
        }
        UI_turn.text = "" + (this.total_turn + 1 - this.turn_count) + "/" + this.total_turn;//текст хода
    }

    public IEnumerator LoadScreen(int c)
    {
        End_gui.SetActive(true);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(c);//перезагрузить сцену в номере с
    }

    public void Find()// поиск игроков и врагов в начале и конце каждого хода
    {
        Player = GameObject.FindGameObjectsWithTag("Player");
        Enemy = GameObject.FindGameObjectsWithTag("Enemy");

        if (Player.Length == 0)// при смерти всех игроков
        {
            End = true;

            if (Company == true || Arena == true)
            {
                Won_how.sprite = Banner_R_deffet;
            }
            else
            {
                Won_how.sprite = Banner_B_how;
            }

            if (Arena == true)// в режиме ивента
            {
                Score_text.text = "" + Score;
                Score_text_pause.text = "Score - " + Score;
                if (Score > PlayerPrefs.GetInt("best"))
                {
                    PlayerPrefs.SetInt("best", Score);
                }
                Won_how.sprite = Banner_R_deffet;
            }
            Won_anim.SetActive(true);
            if (ad != null)
            {
                ad.ShowInterstitial();
                ad.DestroyAds();
            }
        }

        if (Enemy.Length == 0)// при смерти всех врагов
        {
            //Режим 1 название в Unity Scene
            if (Company == true)
            {
                if (goal == 0)
                {
                    // при победе
                    Won_how.sprite = Banner_R_how;
                    End = true;
                    Won_anim.SetActive(true);
                    if (ad != null)
                    {
                        ad.DestroyAds();
                        ad.ShowInterstitial();
                    }

                    if (PlayerPrefs.GetInt("company") < lvl_now - 2)
                    {
                        PlayerPrefs.SetInt("company", lvl_now - 2);
                    }
                }
                else
                {
                    FindEn();
                }
            }
            else
            if (Arena == false)
            {
                //Режим 3 назыание в Unity Scene
                // при победе
                Won_how.sprite = Banner_R_how;
                End = true;
                Won_anim.SetActive(true);
                if (ad != null)
                {
                    ad.DestroyAds();
                    ad.ShowInterstitial();
                }
            }
            else
            {
                //Режим 2 название  в Unity Scene
                SpawnSrpt.Spawn_en();
            }
        }

        if (Company == true)
        {
            //уничтожать цели
            if (goal == 1)
            {
                GameObject[] target_objects = GameObject.FindGameObjectsWithTag("Target");
                if (target_objects.Length == 0)
                {
                    Won_how.sprite = Banner_R_how;
                    End = true;
                    Won_anim.SetActive(true);
                    if (ad != null)
                    {
                        ad.DestroyAds();
                        ad.ShowInterstitial();
                    }

                    if (PlayerPrefs.GetInt("company") < lvl_now - 2)
                    {
                        PlayerPrefs.SetInt("company", lvl_now - 2);
                    }
                }
            }
        }

    }

    public void AddScore(int c)//добавить очки
    {
        Score += c;
        cards.AddCardRandom();
        Score_text.text = "" + Score;
        Score_text_pause.text = "Score - " + Score;
    }

    public void FindEn()// поиск новой волны врагов
    {
        //в компании
        if (Arena == false)
        {
            if (goal == 1)
            {
                Enemy = GameObject.FindGameObjectsWithTag("Enemy");
                if (Enemy.Length < need_enemies)
                {
                    SpawnSrpt.Reinforcment_Points = Reinforcment_Points;
                    SpawnSrpt.Spawn_en();
                }
            }
        }
        else
        {
            //В режиме ивента
            Enemy = GameObject.FindGameObjectsWithTag("Enemy");
            Player = GameObject.FindGameObjectsWithTag("Player");
            if (Enemy.Length <= Player.Length)
            {
                SpawnSrpt.Reinforcment_Points = Reinforcment_Points;
                SpawnSrpt.Spawn_en();
            }
        }

    }

    public IEnumerator WairNextTurn()
    {
        //ожидание в ходу для отрядов с самим особым умением 
        GameObject special_e = GameObject.Find("Squad_e_special");
        GameObject special_p = GameObject.Find("Squad_p_special");

        yield return new WaitForSeconds(0.5f);

        if ((this.turn_count + 1) > this.total_turn)
        {

            EndSideTurn();
        }

        EndTurn();

        yield return new WaitForSeconds(0.5f);

        if (special_e != null || special_p != null)
        {
            yield return new WaitForSeconds(0.5f);
            // переход хода
            NextTurn();
        }
        else
        {
            //переход хода
            NextTurn();
        }
    }

    public void NextTurn()//смена сторон \\ ходит ИИ
    {
        Find();

        if (End == false)
            {
                turn_count += 1;
                if (turn_count > total_turn)
                {
                    if (Turn_p == true)
                    {
                        //поставить действие (атака\защита) для игрока на атаку
                        ButtonInitial();

                        //определить очередь для хода на сторону врага
                        Turn_p = false;
                        turn_count = 1;

                        Banner.sprite = Banner_B;
                        Next_anim.SetActive(false);
                        Next_anim.SetActive(true);
                    }
                    else
                    {

                        if (Company == true || Arena == true)
                        {
                            FindEn();
                        }
                        if (Arena == true)// в режиме ивента
                        {
                            Score += 50;
                            Score_text.text = "Score : " + Score;
                            Score_text_pause.text = "Score - " + Score;
                            if (Arena == true && Score > PlayerPrefs.GetInt("best"))
                            {
                                PlayerPrefs.SetInt("best", Score);
                            }
                        }

                        //поставить действие (атака\защита) для игрока на атаку
                        ButtonInitial();

                        //определить очередь для хода на сторону игрока
                        Turn_p = true;
                        turn_count = 1;

                        Banner.sprite = Banner_R;
                        Next_anim.SetActive(false);
                        Next_anim.SetActive(true);
                    }
                    if (ad != null)
                    {
                        ad.DestroyAds();
                        ad.RequestBanner();
                    }
                    if (AI == false && Company == false)
                    {
                        cards.NextCardTurn();//сбросить карты для след. хода
                    }

                    if (Spawn_Cardstone == true)
                    {
                        if (UnityEngine.Random.Range(0, 100) > 65)
                        {
                            TerrainGeneration gen_ground = GameObject.Find("grass").GetComponent<TerrainGeneration>();
                            gen_ground.SpawnCardStone();
                        }
                    }
                }
                if (AI == true && Turn_p == false)//ход ИИ
                {
                    StartCoroutine(AI_Turn(null, 0f, 0f, 0f, 0f));
                }
                UI_turn.text = "" + (this.total_turn + 1 - this.turn_count) + "/" + this.total_turn;
                turn_now = false;

            }

    }

    public void EndTurn()//окончить ход отрядов с самим особым умением 
    {
        for (int i = 0; i < Enemy.Length; i++)
        {
            if (Enemy[i] != null)
            {
                if (Enemy[i].name == "Squad_e_special")
                {
                    Enemy[i].SendMessage("EndTurnCheck");
                }
            }
        }

        for (int i = 0; i < Player.Length; i++)
        {
            if (Player[i] != null)
            {
                if (Player[i].name == "Squad_p_special")
                {
                    Player[i].SendMessage("EndTurnCheck");
                }
            }
        }
        if(lvl_now == 3)
        {
            if (GameObject.Find("tut"))
                Destroy(GameObject.Find("tut"));
        }
    }

    public void EndSideTurn()//окончить ход отрядов полностью 
    {
        for (int i = 0; i < Enemy.Length; i++)
        {
            if (Enemy[i] != null)
            {
                if (Enemy[i].name == "Squad_e_special")
                {
                    Enemy[i].SendMessage("EndSideTurnCheck");
                }
            }
        }

        for (int i = 0; i < Player.Length; i++)
        {
            if (Player[i] != null)
            {
                if (Player[i].name == "Squad_p_special")
                {
                    Player[i].SendMessage("EndSideTurnCheck");
                }
            }
        }
    }

    /**################################################################
    AI
    #################################################################**/

    //вызов защиты в ходу врага
    public IEnumerator AI_Deffence(squad Squad)
    {
        print("ставит щит");
        yield return new WaitForSeconds(0.1f);
        //поставить щит
        if (Squad.shield == false)
        {
            Squad.Shield(true);
        }
        //переход хода если есть враг или атака со щита если он последний
        else
        {
            if (turn_count - total_turn > 1)
            {
                print("переданный ход");
                StartCoroutine(AI_Turn(Squad.gameObject, 0f, -10f, 0f, 0f));
            }
            else if (Enemy.Length > 1)
            {
                StartCoroutine(AI_Turn(null, 0f, 0f, 0f, 0f));
            }
            else
            {
                //атака от безысходности
                print("атака от безысходности");
                StartCoroutine(AI_Turn(Squad.gameObject, 50f, -10f, 0f, 0f));
            }
        }
    }

    //вызов атаки в ходу врага
    public IEnumerator AI_Attack(squad Squad)
    {
        print("аттакует " + Targets.Count);

        GameObject transfer = null;
        for (int i = 0; i < Targets.Count; i++)
        {
            NowPos.y = Targets[i].transform.position.y - Squad.transform.position.y;
            NowPos.x = Targets[i].transform.position.x - Squad.transform.position.x;
            print("" + Targets[i].name);
            Vector3 vect = new Vector3(NowPos.x, NowPos.y, 0);
            float chek_direct = 20.5f;
            if (Squad.type == 3)
            {
                chek_direct = 25.5f;
            }
            GameObject obstacle = AI_Check(Squad.transform, vect.normalized, chek_direct);
            //проверка обстправдывается ли ход
            if (obstacle != null && obstacle.tag == "Enemy")
            {
                print("transfer " + obstacle);
                transfer = obstacle;
            }
            if (obstacle == Targets[i])
            {
                if (Squad.type == 3)
                {
                    GameObject ob = AI_Check(obstacle.transform, vect.normalized, 10f);
                    if (ob != null && ob.tag == "Player")
                    {
                        squad ob_s = ob.GetComponent<squad>();
                        if (ob_s.type == 3 || ob_s.type == 1)
                        {
                            float force = 0.5f;

                            //определить направление
                            int x_set = 1;

                            if (NowPos.x > 0)
                            {
                                x_set = 1;
                            }
                            else
                            {
                                x_set = -1;
                            }

                            Squad.Xset(x_set);
                            yield return new WaitForSeconds(0.5f);
                            Squad.Force(force, vect.normalized);
                            yield return new WaitForSeconds(0.2f);
                            break;
                        }
                        else
                        {
                            print("кавалерия идет во фланг - не может атаковать  ");
                            //кавалерия идет во фланг - не может атаковать
                            StartCoroutine(AI_Flank(Squad, obstacle.transform.position));
                            break;
                        }
                    }
                    else
                    {
                        float force = 0.5f;

                        //определить направление
                        int x_set = 1;

                        if (NowPos.x > 0)
                        {
                            x_set = 1;
                        }
                        else
                        {
                            x_set = -1;
                        }
                        Squad.Xset(x_set);
                        yield return new WaitForSeconds(0.5f);
                        Squad.Force(force, vect.normalized);
                        yield return new WaitForSeconds(0.2f);
                        break;
                    }
                }
                else
                {
                    float force = 0.5f;

                    //определить направление
                    int x_set = 1;

                    if (NowPos.x > 0)
                    {
                        x_set = 1;
                    }
                    else
                    {
                        x_set = -1;
                    }
                    Squad.Xset(x_set);
                    yield return new WaitForSeconds(0.5f);
                    Squad.Force(force, vect.normalized);
                    yield return new WaitForSeconds(0.2f);
                    break;
                }
            }
            else
            {
                if (Targets.Count - i == 1)
                {
                    print("КОНЕЦ " + i);
                    //переход хода из-за не обоправдания либо обходе
                    if (transfer != null)
                    {
                        //переход хода из-за не обоправдания хода на другого врага
                        StartCoroutine(AI_Turn(transfer, 0f, 0f, 0f, 0f));
                        break;
                    }
                    else
                    {
                        print(" спереди препятсвие - обход");
                        //объезд препятсивя
                        // With nothing in the way, the target is out of reach, so the squad goes towards it.
                        StartCoroutine(AI_Go(Squad, (obstacle != null ? obstacle : Targets[i]).transform.position));
                        break;
                    }
                }
                else
                {
                    print("Якась херня");
                    continue;
                }
            }
        }
    }

    //отряд идет во фланг когда кавалерия не может пройти из-за своего коофицента остановки
    public IEnumerator AI_Flank(squad Squad, Vector3 target)
    {
        print("идет во фланг");
        //опредление выбранной цели точки куда надо идти
        NowPos.y = target.y - Squad.transform.position.y;
        NowPos.x = target.x - Squad.transform.position.x;

        float x = NowPos.x;
        float y = NowPos.y;

        GameObject obstacle = null;
        GameObject transfer = null;
        //путь определется соотвественно i фазы
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                NowPos.y = -x;
                NowPos.x = y;
            }
            if (i == 1)
            {
                NowPos.y = x;
                NowPos.x = -y;
            }
            if (i == 2)
            {
                //если препятсивия не на пути то переход хода (отблокировка атаки в этом ходе)
                if (transfer != null)
                {
                    print("переданный ход");
                    StartCoroutine(AI_Turn(transfer, 0f, 0f, 0f, 0f));
                    break;
                }
                else
                {
                    //если припятсивя то объезд через а 3 фазе то защита 
                    if (obstacle != null)
                    {
                        StartCoroutine(AI_Go(Squad, obstacle.transform.position));
                    }
                    else
                    {
                        StartCoroutine(AI_Deffence(Squad));
                    }
                    break;
                }
            }
            Vector3 vect = new Vector3(NowPos.x, NowPos.y, 0);
            float chek_direct = 20.5f;
            if (Squad.type == 3)
            {
                chek_direct = 25.5f;
            }
            obstacle = AI_Check(Squad.transform, vect.normalized, chek_direct);
            if (obstacle == null || obstacle.tag == "Player" || obstacle.tag == "Untagged")
            {
                //определить направление
                int x_set = 1;

                if (NowPos.x > 0)
                {
                    x_set = 1;
                }
                else
                {
                    x_set = -1;
                }
                Squad.Xset(x_set);
                yield return new WaitForSeconds(0.5f);
                float force = 0.5f;
                Squad.Force(force, vect.normalized);
                break;
            }
            else
            {
                if (obstacle.tag == "Enemy")
                {
                    transfer = obstacle;
                }
            }
        }
    }

    //отряду надо отступить от препятсивя если кавлалерия может пройти того же отряда
    public IEnumerator AI_Retreat(squad Squad, Vector3 target)
    {
        print("отступает");
        NowPos.y = target.y - Squad.transform.position.y;
        NowPos.x = target.x - Squad.transform.position.x;

        Vector3 vect = -new Vector3(NowPos.x, NowPos.y, 0);
        float chek_direct = 20.5f;
        if (Squad.type == 3)
        {
            chek_direct = 25.5f;
        }
        GameObject obstacle = AI_Check(Squad.transform, vect.normalized, chek_direct);

        //проверечние соотвесвия отряда обхода
        float dist = chek_direct;
        bool dist_need = false;
        if (obstacle != null)
        {
            dist = Vector2.Distance(obstacle.transform.position, Squad.transform.position);
            if (dist > 11f && obstacle.tag == "Enemy")
            {
                dist_need = true;
            }
        }

        if (obstacle == null || (obstacle.tag != "Enemy" && obstacle.tag != "Player"))
        {
            //подходящего противника не оказалось либо ничего нету за спиной
            int x_set = 1;

            if (NowPos.x > 0)
            {
                x_set = 1;
            }
            else
            {
                x_set = -1;
            }
            float force = 0.5f;
            Squad.Xset(x_set);
            yield return new WaitForSeconds(1f);
            Squad.Force(force, vect.normalized);

        }
        else
        {
            //препятсвия за спиной
            if (obstacle.tag == "Enemy")
            {
                if (dist_need == false)
                {
                    print("переданный ход");
                    StartCoroutine(AI_Turn(obstacle, 0f, 0f, 0f, 0f));
                }
                else
                {
                    StartCoroutine(AI_Go(Squad, obstacle.transform.position));
                }
            }
            else
            {
                if (obstacle.tag == "Player")
                {
                    StartCoroutine(AI_Deffence(Squad));
                }
            }
        }
    }


    //идет к целе
    public IEnumerator AI_Go(squad Squad, Vector3 target)
    {
        print("идет прямо");
        NowPos.y = target.y - Squad.transform.position.y;
        NowPos.x = target.x - Squad.transform.position.x;
        Vector3 vect = new Vector3(NowPos.x, NowPos.y, 0);
        float chek_direct = 20.5f;
        if (Squad.type == 3)
        {
            chek_direct = 25.5f;
        }
        GameObject obstacle = AI_Check(Squad.transform, vect.normalized, chek_direct);

        //проверечние соотвесвия цели отряда
        float dist = chek_direct;
        bool dist_need = false;
        if (obstacle != null)
        {
            dist = Vector2.Distance(obstacle.transform.position, Squad.transform.position);
            print("идет прямо дистанция" + dist);
            if (dist > 11f && obstacle.tag == "Enemy")
            {
                dist_need = true;
            }
        }

        if ((obstacle == null) || dist_need == true || obstacle.tag == "Retreat")
        {
            //пуь свободен до конца либо цель за каоординатами расстояния

            //определить направление
            int x_set = 1;

            if (NowPos.x > 0)
            {
                x_set = 1;
            }
            else
            {
                x_set = -1;
            }

            Squad.Xset(x_set);
            //сила зависит от расстояния до цели
            float force = 0.5f;
            if (dist > 5f && obstacle != null)
            {
                force = force * (dist / chek_direct);
            }
            print("идет прямо сила" + force);
            yield return new WaitForSeconds(1f);
            Squad.Force(force, vect.normalized);
        }
        else
        {
            //препятсивия на пути
            if (obstacle.tag == "Enemy")
            {
                print("переданный ход");
                StartCoroutine(AI_Turn(obstacle, 0, 0, 0, 0));
            }
            else
            {
                if (obstacle.tag == "Obstacle" || obstacle.tag == "Player")
                {
                    GameObject ob = null;
                    Vector2 tar = obstacle.transform.position;
                    Vector2 v1 = new Vector3(vect.y, -vect.x).normalized;
                    Vector2 v2 = new Vector3(-vect.y, vect.x).normalized;
                    bool down = false;
                    bool d_need = false;
                    //попытка обойти препящствие
                    print("обход");
                    yield return new WaitForSeconds(0.4f);
                    for (int scl = 1; scl < 10; scl++)
                    {
                        if (down == false)
                        {
                            tar += v1 * (3f * scl);
                            NowPos.y = tar.y - Squad.transform.position.y;
                            NowPos.x = tar.x - Squad.transform.position.x;
                            Vector3 vec = new Vector3(NowPos.x, NowPos.y, 0);
                            ob = AI_Check(Squad.transform, vec.normalized, chek_direct);
                            down = true;
                        }
                        else
                        {
                            tar += v2 * (3f * scl);
                            NowPos.y = tar.y - Squad.transform.position.y;
                            NowPos.x = tar.x - Squad.transform.position.x;
                            Vector3 vec = new Vector3(NowPos.x, NowPos.y, 0);
                            ob = AI_Check(Squad.transform, vec.normalized, chek_direct);
                            down = false;
                        }
                        print(ob);
                        print(" " + obstacle.transform.position);
                        print("обход " + tar);
                        dist = 19f;
                        if (ob != null)
                        {
                            dist = Vector2.Distance(ob.transform.position, Squad.transform.position);
                            print("идет прямо дистанция" + dist);
                            if (dist > 16f && ob.tag == "Enemy")
                            {
                                d_need = true;
                            }
                        }

                        if ((ob == null) || d_need == true || ob.tag == "Retreat")
                        {
                            print("переданный ход самому себе для обохода");
                            StartCoroutine(AI_Go(Squad, tar));
                            break;
                        }
                        else
                        {
                            if (ob.tag == "Enemy")
                            {
                                print("переданный ход");
                                StartCoroutine(AI_Turn(ob, 0f, 0f, 0f, 0f));
                                break;
                            }
                        }
                        if (scl >= 9)
                        {
                            print("пропущенный ход");
                            NextTurn();
                            break;
                        }
                    }
                }
                else
                {
                    print("пропущенный ход");
                    NextTurn();
                }
            }
        }
    }

    //ищет поблизости отряды игрока
    public void Around_search(squad point)
    {
        Vector2[] ways = new Vector2[16]
        {new Vector2(0, 1),
            new Vector2(0.75f, 1.25f),
            new Vector2(1, 1),
            new Vector2(1.25f, 0.75f),
            new Vector2(1, 0),
            new Vector2(1.25f, -0.75f),
            new Vector2(1, -1),
            new Vector2(0.75f, -1.25f),
            new Vector2(0,-1),
            new Vector2(-0.75f, -1.25f),
            new Vector2(-1, -1),
            new Vector2(-1.25f, -0.75f),
            new Vector2(-1, 0),
            new Vector2(-1.25f, 0.75f),
            new Vector2(-1, 1),
            new Vector2(-0.75f, 1.25f)};

        Targets_around.Clear();

        float scale_check = point.scale_check;
        float direct = 20.5f + (point.scale_radius - point.scale_check);
        if (point.type == 3)
        {
            direct = direct - (point.scale_radius);
        }
        GameObject last = null;
        for (int i = 0; i < ways.Length; i++)
        {

            RaycastHit2D hit = Physics2D.Raycast((Vector2)point.transform.position + ways[i].normalized * scale_check, ways[i], direct);
            if (hit)
            {
                if (hit.collider.gameObject.tag == "Player" && last != hit.collider.gameObject)
                {
                    Targets_around.Add(hit.collider.gameObject);
                    last = hit.collider.gameObject;
                }
            }
        }
    }//

    //ход врага
    //если need_to_turn задан, то ходит этот отряд
    public IEnumerator AI_Turn(GameObject need_to_turn, float a, float d, float f, float re)
    {
        print("ход");
        yield return new WaitForSeconds(0.5f);
        float at = a;
        float def = d;
        float flank = f;
        float ret = re;
        bool ar_small = false;
        //выбираем отряд из списках активных
        squad Squad = null;
        squad Squad_to_turn = null;
        if (need_to_turn == null)
        {
            //выбор с учётом сложности ИИ
            if (UnityEngine.Random.Range(0, 100) < AI_diff)
            {
                numbers.Clear();
                for (int k = 0; k < Enemy.Length; k++)
                {
                    numbers.Add(k);
                }
                print("выбор отряда");
                //выбор отряда по типам отрядов игрока рядом с ним
                for (int i = 0; i < Enemy.Length; i++)
                {
                    int j = numbers[UnityEngine.Random.Range(0, numbers.Count)];
                    if (Enemy[j] != null)
                    {
                        if (Enemy[j].tag != "Enemy")
                        {
                            numbers.Remove(j);
                            continue;
                        }
                    }
                    else
                    {
                        //обход не убитых
                        print("Обход не убитых отрядов");
                        numbers.Remove(j);
                        continue;
                    }

                    Squad_to_turn = Enemy[j].GetComponent<squad>();
                    numbers.Remove(j);

                    Around_search(Squad_to_turn);

                    for (int k = 0; k < Targets_around.Count; k++)
                    {
                        squad target = Targets_around[k].GetComponent<squad>();
                        if (Squad_to_turn.type == 1)
                        {
                            //соотвествие атаки
                            if (target.type == 2)
                            {
                                Squad = Squad_to_turn;
                                at += 3f;
                                break;
                            }
                        }
                        else
                        if (Squad_to_turn.type == 2)
                        {
                            //соотвествие атаки
                            if (target.type == 3)
                            {
                                Squad = Squad_to_turn;
                                at += 3f;
                                break;
                            }

                            //немножико пассивной агрессии
                            if (target.type == 1)
                            {
                                Squad = Squad_to_turn;
                                def += 4f;
                                break;
                            }
                        }
                        else
                        if (Squad_to_turn.type == 3)
                        {
                            //соотвествие атаки
                            if (target.type == 1)
                            {
                                Squad = Squad_to_turn;
                                at += 1f;
                                break;
                            }
                        }
                    }
                    if (Squad != null)
                    {

                        print("выборали");
                        break;
                    }
                }
                //рандомно 
                if (Squad == null)
                {

                    Enemy = GameObject.FindGameObjectsWithTag("Enemy");
                    print("рандомно");
                    if (Enemy.Length != 0)
                    {
                        Squad = Enemy[UnityEngine.Random.Range(0, Enemy.Length)].GetComponent<squad>();
                    }
                    else
                    {
                        Find();
                    }
                }
            }
            else
            {
                Enemy = GameObject.FindGameObjectsWithTag("Enemy");
                print("рандомно");
                if (Enemy.Length != 0)
                {
                    Squad = Enemy[UnityEngine.Random.Range(0, Enemy.Length)].GetComponent<squad>();
                }
                else
                {
                    Find();
                }
            }
        }
        else
        {
            //переданный ход
            Squad = need_to_turn.GetComponent<squad>();
        }
        yield return new WaitForSeconds(1f);

        if (End == false)
        {
            //если проиогрыш ИИ
            if (Player.Length > Enemy.Length)
            {
                def += (Player.Length / Enemy.Length);
            }
            else
            {
                at += (Enemy.Length / Player.Length);
            }

            //если атаки исходит от ослабленного отряда то стремись за ним
            at += ((Squad.count / Squad.start_count) * 2);

            int count_scl = 1;
            if (Squad.type == 3)
            {
                count_scl = 4;
            }

            Collider2D[] around = Physics2D.OverlapCircleAll(Squad.transform.position, 16.5f + ((Squad.speed * 100f) - 106f));
            //варианты действий в зависимости отряда

            for (int i = 0; i < around.Length; i++)
            {
                squad sq = around[i].gameObject.GetComponent<squad>();
                if (around[i].gameObject.tag == "Enemy")
                {
                    at += 1.5f;
                }

                if (around[i].gameObject.tag == "Player")
                {
                    def += 1;
                    if (sq.shield == true)
                    {
                        at += 1;
                    }
                    if (Squad.special_5 == true)
                    {
                        ret += 3f;
                    }
                    if (Squad.type == 3)
                    {
                        flank += 2;
                    }
                    else
                    {
                        flank += 0.5f;
                    }

                    int sq_count_scl = 1;
                    if (sq.type == 3)
                    {
                        sq_count_scl = 4;
                    }
                    if (((Squad.count * count_scl) / sq.count) * sq_count_scl >= 1.8f)
                    {
                        at += 0.5f;
                    }
                }
            }
            Collider2D[] around_small = Physics2D.OverlapCircleAll(Squad.transform.position, 4f + ((Squad.speed * 100f) - 105f));

            for (int i = 0; i < around_small.Length; i++)
            {
                squad sq = around_small[i].gameObject.GetComponent<squad>();
                if (around_small[i].gameObject.tag == "Enemy")
                {
                    if (Squad.type == 1)
                    {
                        at += 1;
                    }
                    else
                    {
                        at += 2;
                    }

                    if (Squad.type == 2 && sq.type == 2)
                    {
                        def += 2;
                    }
                }

                if (around_small[i].gameObject.tag == "Player")
                {
                    if (Squad.type == 2)
                    {
                        def += 2.4f;
                    }
                    else
                    {
                        def += 2f;
                    }

                    ret += 2f;
                    if (sq.shield == true)
                    {
                        at += 2;
                    }

                    if (Squad.type == 2 && sq.type == 3)
                    {
                        at += 2;
                    }
                    if (Squad.type == 1 && sq.type == 2)
                    {
                        at += 2;
                    }

                    int sq_count_scl = 1;
                    if (sq.type == 3)
                    {
                        sq_count_scl = 4;
                    }

                    if (((Squad.count * count_scl) / sq.count) * sq_count_scl >= 1.8f)
                    {
                        at += 1f;
                    }

                    ar_small = true;
                }
            }

            //цели в режиме компании
            if (Company == true)
            {
                if (goal == 1)
                {
                    GameObject[] target_objects = GameObject.FindGameObjectsWithTag("Target");
                    GameObject[] untarget_objects = GameObject.FindGameObjectsWithTag("Untarget");
                    for (int i = 0; i < target_objects.Length; i++)
                    {
                        if (Vector2.Distance(target_objects[i].transform.position, Squad.transform.position) < 4.5f)
                        {
                            def += 4f;
                            ret -= 4f;
                            flank -= 4f;
                            break;
                        }
                        else
                        {
                            if (i == target_objects.Length - 1)
                            {
                                at += 2f;
                            }
                        }
                    }
                    if (untarget_objects.Length > 0)
                    {
                        at += 4f;
                        ret -= 4f;
                        flank -= 4f;
                    }
                }
            }

            yield return new WaitForSeconds(0.5f);

            //рандомный выбор из варианетов в зависмости от варианта отряда
            float r = UnityEngine.Random.Range(0.1f, at + def + ret + flank);

            if (r < at)
            {
                // атака
                //при большом скоплении всех отрядов больший приоритет
                if (ar_small == true)
                {
                    Enemy_ai = around_small;
                }
                else
                {
                    Enemy_ai = around;
                }

                Targets.Clear();

                Transform routed = null;
                for (int i = 0; i < Enemy_ai.Length; i++)
                {
                    if (Enemy_ai[i].gameObject.tag == "Player")
                    {

                        /*
                        1 - атака пехота на копейщика
                        2 - атака фланг всадник на пехоту
                        3 - атака прямо копейщик на всадника
                     
                        2 - пехоту атакуют пехотой
                        3 - всадники копейщиков
                        */

                        squad target = Enemy_ai[i].GetComponent<squad>();
                        if (Squad.type == 1)
                        {
                            if (target.type == 1) { Targets.Add(target.gameObject); }
                            if (target.type == 2) { Targets.Add(target.gameObject); }
                        }
                        if (Squad.type == 2)
                        {
                            if (target.type == 3) { Targets.Add(target.gameObject); }
                            if (target.type == 2) { Targets.Add(target.gameObject); }
                        }
                        if (Squad.type == 3)
                        {
                            if (target.type == 3) { Targets.Add(target.gameObject); }
                            if (target.type == 1) { Targets.Add(target.gameObject); }
                            if (target.type == 2) { Targets.Add(target.gameObject); }
                        }
                        else
                        {
                            if (target.type != 3)
                            {
                                if ((target.count / Squad.count) < 0.5f)
                                {
                                    Targets.Add(target.gameObject);
                                }
                            }
                            else
                            {
                                if (((target.count * 4) / Squad.count) < 0.5f)
                                {
                                    Targets.Add(target.gameObject);
                                }
                            }
                        }

                    }
                    else
                    {
                        if (Enemy_ai[i].gameObject.tag == "Retreat")
                        {
                            if (UnityEngine.Random.Range(0, 100) > 50f + (AI_diff) / 2f)
                            {
                                routed = Enemy_ai[i].transform;
                                print("восстановка отряда " + routed);
                                break;
                            }
                        }
                    }
                }

                if (Targets.Count > 0 || routed != null)
                {
                    if (routed != null)
                    {
                        StartCoroutine(AI_Go(Squad, routed.position));
                    }
                    else
                    {
                        StartCoroutine(AI_Attack(Squad));
                    }
                }
                else
                {
                    int players_near = 0;
                    int enemies_near = 0;

                    for (int i = 0; i < around.Length; i++)
                    {
                        if (around[i].gameObject.tag == "Player")
                        {
                            players_near += 1;
                        }
                        else
                        {
                            if (around[i].gameObject.tag == "Enemy")
                            {
                                enemies_near++;
                            }
                        }
                    }

                    if (enemies_near > 1 && players_near >= 1)
                    {
                        //преимущество
                        if (enemies_near > players_near)
                        {
                            if (Squad.shield == false)
                            {
                                print("защита вместо атаки ");
                                StartCoroutine(AI_Deffence(Squad));
                            }
                            else
                            {
                                Vector3 pos_p = new Vector3(0, 0, 0);//позиция игрока
                                for (int i = 0; i < Player.Length; i++)
                                {
                                    pos_p.x += Player[i].transform.position.x;
                                    pos_p.y += Player[i].transform.position.y;
                                }

                                pos_p = new Vector3(pos_p.x / Player.Length, pos_p.y / Player.Length, 0);
                                StartCoroutine(AI_Flank(Squad, pos_p));
                            }
                        }
                        else
                        {
                            if (Company == true && goal == 1)
                            {
                                Vector3 tar = new Vector3(0, 0, 0);
                                GameObject[] target_objects = GameObject.FindGameObjectsWithTag("Target");
                                GameObject[] untarget_objects = GameObject.FindGameObjectsWithTag("Untarget");
                                if (untarget_objects.Length == 0)
                                {
                                    for (int i = 0; i < target_objects.Length; i++)
                                    {
                                        if (Vector2.Distance(target_objects[i].transform.position, Squad.transform.position) < 4.5f)
                                        {
                                            StartCoroutine(AI_Deffence(Squad));
                                            break;
                                        }
                                        else
                                        {
                                            if (i == target_objects.Length - 1)
                                            {
                                                tar = target_objects[UnityEngine.Random.Range(0, target_objects.Length)].transform.position;
                                                StartCoroutine(AI_Go(Squad, tar));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    tar = untarget_objects[UnityEngine.Random.Range(0, untarget_objects.Length)].transform.position;
                                    StartCoroutine(AI_Go(Squad, tar));
                                }
                            }
                            else
                            {
                                Vector3 pos_p = new Vector3(0, 0, 0);//позиция игрока
                                for (int i = 0; i < Player.Length; i++)
                                {
                                    pos_p.x += Player[i].transform.position.x;
                                    pos_p.y += Player[i].transform.position.y;
                                }

                                pos_p = new Vector3(pos_p.x / Player.Length, pos_p.y / Player.Length, 0);
                                StartCoroutine(AI_Retreat(Squad, pos_p));
                            }
                        }
                    }
                    else
                    if (enemies_near == 1 && players_near >= 1)
                    {
                        if (Company == true && goal == 1)
                        {
                            Vector3 tar = new Vector3(0, 0, 0);
                            GameObject[] target_objects = GameObject.FindGameObjectsWithTag("Target");
                            GameObject[] untarget_objects = GameObject.FindGameObjectsWithTag("Untarget");
                            if (untarget_objects.Length == 0)
                            {
                                for (int i = 0; i < target_objects.Length; i++)
                                {
                                    if (Vector2.Distance(target_objects[i].transform.position, Squad.transform.position) < 4.5f)
                                    {
                                        StartCoroutine(AI_Deffence(Squad));
                                        break;
                                    }
                                    else
                                    {
                                        if (i == target_objects.Length - 1)
                                        {
                                            tar = target_objects[UnityEngine.Random.Range(0, target_objects.Length)].transform.position;
                                            StartCoroutine(AI_Go(Squad, tar));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                tar = untarget_objects[UnityEngine.Random.Range(0, untarget_objects.Length)].transform.position;
                                StartCoroutine(AI_Go(Squad, tar));
                            }
                        }
                        else
                        {
                            //если до этого есть еще один ход
                            // or AI_Deffence sent the shielded squad to attack from its shield.
                            if ((turn_count < total_turn - 1 || a > 0) && Squad.shield == true)
                            {
                                //убежать если есть нет то атаковать
                                if (players_near < 1)
                                {
                                    Vector3 pos_p = new Vector3(0, 0, 0);//позиция игрока
                                    for (int i = 0; i < Player.Length; i++)
                                    {
                                        pos_p.x += Player[i].transform.position.x;
                                        pos_p.y += Player[i].transform.position.y;
                                    }

                                    pos_p = new Vector3(pos_p.x / Player.Length, pos_p.y / Player.Length, 0);
                                    StartCoroutine(AI_Retreat(Squad, pos_p));
                                }
                                else
                                {
                                    Targets.Clear();
                                    for (int i = 0; i < Enemy_ai.Length; i++)
                                    {
                                        if (Enemy_ai[i].gameObject.tag == "Player")
                                        {
                                            squad target = Enemy_ai[i].GetComponent<squad>();

                                            Targets.Add(target.gameObject);
                                        }
                                    }

                                    print("aтака от безысходности");
                                    StartCoroutine(AI_Attack(Squad));
                                }
                            }
                            else
                            {
                                print("защита на последнем ходу");
                                StartCoroutine(AI_Deffence(Squad));
                            }
                        }
                    }
                    else
                    {
                        Vector3 tar = new Vector3(0, 0, 0);
                        if (Company == true && goal == 1)
                        {
                            GameObject[] target_objects = GameObject.FindGameObjectsWithTag("Target");
                            GameObject[] untarget_objects = GameObject.FindGameObjectsWithTag("Untarget");
                            if (untarget_objects.Length == 0)
                            {

                                for (int i = 0; i < target_objects.Length; i++)
                                {
                                    if (Vector2.Distance(target_objects[i].transform.position, Squad.transform.position) < 4.5f)
                                    {
                                        StartCoroutine(AI_Deffence(Squad));
                                        break;
                                    }
                                    else
                                    {
                                        if (i == target_objects.Length - 1)
                                        {
                                            tar = target_objects[UnityEngine.Random.Range(0, target_objects.Length)].transform.position;
                                            StartCoroutine(AI_Go(Squad, tar));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                tar = untarget_objects[UnityEngine.Random.Range(0, untarget_objects.Length)].transform.position;
                                StartCoroutine(AI_Go(Squad, tar));
                            }
                        }
                        else
                        {
                            for (int i = 0; i < Player.Length; i++)
                            {
                                tar.x += Player[i].transform.position.x;
                                tar.y += Player[i].transform.position.y;
                            }

                            tar = new Vector3(tar.x / Player.Length, tar.y / Player.Length, 0);
                            StartCoroutine(AI_Go(Squad, tar));
                        }
                    }
                }

            }
            if (r < def + at && r > at)
            {
                //защита
                if (Squad.shield == false)
                {
                    StartCoroutine(AI_Deffence(Squad));
                }
                else
                {
                    //идет под коофицент остановки
                    Vector3 pos_p = new Vector3(0, 0, 0);//средняя позиция отрядов игрока
                    Around_search(Squad);
                    for (int i = 0; i < Targets_around.Count; i++)
                    {
                        pos_p.x += Targets_around[i].transform.position.x;
                        pos_p.y += Targets_around[i].transform.position.y;
                    }

                    if (Targets_around.Count > 0)
                    {
                        pos_p = new Vector3(pos_p.x / Targets_around.Count, pos_p.y / Targets_around.Count, 0);
                        StartCoroutine(AI_Flank(Squad, pos_p));
                    }
                    else
                    {
                        for (int i = 0; i < Player.Length; i++)
                        {
                            pos_p.x += Player[i].transform.position.x;
                            pos_p.y += Player[i].transform.position.y;
                        }

                        pos_p = new Vector3(pos_p.x / Player.Length, pos_p.y / Player.Length, 0);
                        StartCoroutine(AI_Go(Squad, pos_p));
                    }
                }
            }
            if (r < flank + def + at && r > def + at)
            {

                //метод окружения
                Vector3 pos_p = new Vector3(0, 0, 0);//центр побочных
                int players_near = 0;
                Transform routed = null;
                for (int i = 0; i < around.Length; i++)
                {
                    if (around[i].gameObject.tag == "Player")
                    {
                        players_near += 1;
                        pos_p.x += around[i].transform.position.x;
                        pos_p.y += around[i].transform.position.y;
                    }
                    else
                    {
                        if (around[i].gameObject.tag == "Retreat")
                        {
                            if (UnityEngine.Random.Range(0, 100) > 50f + (AI_diff) / 2f)
                            {
                                routed = around[i].transform;
                                print("восстановка отряда " + routed);
                                break;
                            }
                        }
                    }

                }
                if (players_near > 0)
                {
                    pos_p = new Vector3(pos_p.x / players_near, pos_p.y / players_near, 0);
                }
                else
                {
                    for (int i = 0; i < Player.Length; i++)
                    {
                        if (Player[i].gameObject.tag == "Player")
                        {
                            players_near += 1;
                            pos_p.x += Player[i].transform.position.x;
                            pos_p.y += Player[i].transform.position.y;
                        }
                    }

                    pos_p = new Vector3(pos_p.x / Player.Length, pos_p.y / Player.Length, 0);
                }

                if (routed == null)
                {
                    StartCoroutine(AI_Flank(Squad, pos_p));
                }
                else
                {
                    StartCoroutine(AI_Go(Squad, routed.position));
                }

            }
            if (r < ret + flank + def + at && r > flank + def + at)
            {

                //метод убегания
                Vector3 pos_p = new Vector3(0, 0, 0);//средняя позиция игроков

                for (int i = 0; i < Player.Length; i++)
                {
                    pos_p.x += Player[i].transform.position.x;
                    pos_p.y += Player[i].transform.position.y;
                }
                pos_p = new Vector3(pos_p.x / Player.Length, pos_p.y / Player.Length, 0);
                Transform routed = null;
                for (int i = 0; i < around.Length; i++)
                {
                    if (around[i].gameObject.tag == "Retreat")
                    {
                        if (UnityEngine.Random.Range(0, 100) > 50f + (AI_diff) / 2f)
                        {
                            routed = around[i].transform;
                            print("восстановка отряда " + routed);
                            break;
                        }
                    }
                }
                if (routed == null)
                {
                    StartCoroutine(AI_Retreat(Squad, pos_p));
                }
                else
                {
                    StartCoroutine(AI_Go(Squad, routed.position));
                }
            }
        }
    }

    //проверка пути с учётом коофицента остановки
    public GameObject AI_Check(Transform point, Vector3 vec, float dist)
    {
        squad Squad = point.GetComponent<squad>();
        float scale_check = Squad.scale_check;//центр последней точки
        float direct = dist + (Squad.scale_radius - Squad.scale_check);

        RaycastHit2D hit = Physics2D.Raycast(point.transform.position + vec * scale_check, vec, direct);

        Vector3 d = new Vector3(vec.y, -vec.x, 0);
        RaycastHit2D hit_2 = Physics2D.Raycast(point.transform.position + (vec * scale_check) + (d * 1.2f), vec, direct);

        Vector3 dd = new Vector3(-vec.y, vec.x, 0);
        RaycastHit2D hit_3 = Physics2D.Raycast(point.transform.position + (vec * scale_check) + (dd * 1.2f), vec, direct);


        Debug.DrawRay(point.transform.position + vec * scale_check, vec * direct);
        Debug.DrawRay(point.transform.position + (vec * scale_check) + (d * 1.2f), vec * direct);
        Debug.DrawRay(point.transform.position + (vec * scale_check) + (dd * 1.2f), vec * direct);
        if (hit)
        {
            print(hit.collider.gameObject);
        }
        if (hit_3)
        {
            print(hit_3.collider.gameObject);
        }
        if (hit_2)
        {
            print(hit_2.collider.gameObject);
        }
        if (hit && hit_2 && hit_3)
        {
            if (hit.collider == hit_2.collider && hit.collider == hit_3.collider)
            {
                return hit.collider.gameObject;
            }
            else
            {
                if (hit_3.distance <= hit_2.distance)
                {
                    return hit_3.collider.gameObject;
                }
                else
                {
                    return hit_2.collider.gameObject;
                }
            }
        }
        else
        {
            if (hit)
            {
                if (hit_2)
                {
                    if (hit.distance <= hit_2.distance)
                    {
                        return hit.collider.gameObject;
                    }
                    else
                    {
                        return hit_2.collider.gameObject;
                    }
                }
                else
                {
                    if (hit_3)
                    {
                        if (hit_3.distance <= hit.distance)
                        {
                            return hit_3.collider.gameObject;
                        }
                        else
                        {
                            return hit.collider.gameObject;
                        }
                    }

                    return hit.collider.gameObject;
                }
            }
            else
            {
                if (hit_2)
                {
                    return hit_2.collider.gameObject;
                }
                else
                {
                    if (hit_3)
                    {
                        return hit_3.collider.gameObject;
                    }

                    return null;
                }
            }

        }
    }

    //проверка игрока на выбор отрядов из биты в начале его хода либо в ходу врага
    public void Check()
    {
        Touch touch = Input.touches[0];
        Ray ray = Camera.main.ScreenPointToRay(touch.position);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);
        Can_controll_cam = false;
        if (hit)
        {
            if (Turn_p == true)
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Can_controll_cam = false;
                    Squad_sel = hit.collider.gameObject.GetComponent<squad>();
                    if (Can_defecne == false)
                    {
                        RotObj(hit.collider.gameObject.transform);
                    }
                    else
                    {
                        if (Squad_sel.shield == false && turn_now == false && cards.open == false)
                        {
                            turn_now = true;
                            Squad_sel.Shield(true);
                        }
                    }
                }
                else
                {
                    Can_controll_cam = true;
                }
            }
            else
            {
                if (AI == false)
                {
                    if (hit.collider.gameObject.tag == "Enemy")
                    {
                        Can_controll_cam = false;
                        Squad_sel = hit.collider.gameObject.GetComponent<squad>();
                        if (Can_defecne == false)
                        {
                            RotObj(hit.collider.gameObject.transform);
                        }
                        else
                        {
                            if (Squad_sel.shield == false && turn_now == false && cards.open == false)
                            {
                                turn_now = true;
                                Squad_sel.Shield(true);
                            }
                        }
                    }
                    else
                    {
                        Can_controll_cam = true;
                    }
                }
            }
        }
        else
        {
            Can_controll_cam = true;
        }
    }

    //Так называемы призрак отряда и линейка отображения перемещения
    public void RotObj(Transform t)
    {
        touchedObject = t.gameObject;//главный отряд выбранный

        //если призрак есть то удаляется
        if (Rot_Obj != null)
        {
            Destroy(Rot_Obj.gameObject);
        }

        //создание нового призрака на главном 
        GameObject Rot = new GameObject("rot");
        Rot.transform.parent = t.transform;
        Rot.transform.localPosition = new Vector3(0, 0, 0);
        Rot_Obj = Rot.transform;

        GameObject Rot_point = Instantiate(Rot_point_pref, t.position, t.rotation);
        Point = Rot_point.GetComponent<RotObj>();
        foreach (Transform child in t.transform)
        {
            if (child.gameObject.name == "rot")
            {
                Rot_point.transform.parent = child.transform;
            }
        }
    }

    //управление камерой \ поворот призрака
    void Update()
    {
        //передивгание камеры
        if (Input.touchCount == 1 && End == false)
        {
            var touch = Input.GetTouch(0);
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                startPos = touch.position;
                Check();
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                isScaling = false;
            }

            if (isScaling == false)
            {
                if (Can_controll_cam == true)
                {
                    // Camera movement 
                    float distHor = (startPos.x - touch.position.x);
                    float distVer = (startPos.y - touch.position.y);

                    startPos = touch.position;

                    if (Cam_Obj.transform.localPosition.y >= (maxCamValue.y * (18 / cam.orthographicSize)) && distVer > 0f)
                    {
                        distVer = distVer * 0f;
                    }
                    if (Cam_Obj.transform.localPosition.y <= (-maxCamValue.y * (18 / cam.orthographicSize)) && distVer < 0f)
                    {
                        distVer = distVer * 0f;
                    }

                    if (Cam_Obj.transform.localPosition.x >= (maxCamValue.x * (18.5f / cam.orthographicSize)) && distHor > 0f)
                    {
                        distHor = distHor * 0f;
                    }
                    if (Cam_Obj.transform.localPosition.x <= (-maxCamValue.x * (18.5f / cam.orthographicSize)) && distHor < 0f)
                    {
                        distHor = distHor * 0f;
                    }

                    Cam_Obj.Translate(new Vector2((distHor / w), (distVer / h)) * cam.orthographicSize * 3f);
                }
                else
                {
                    if (AI == false || Turn_p == true)
                    {
                        if (Can_attack == true && turn_now == false)
                        {
                            //Вычисление веткора
                            swipeDistVertical = (new Vector3(touch.position.x / (w / 2), touch.position.y / (h / 2),0) - new Vector3(startPos.x / (w / 2), startPos.y / (h / 2),0 )).magnitude * 1.5f;
                            swipeDistVertical = Mathf.Max(swipeDistVertical, 0f);
                            swipeDistVertical = Mathf.Min(swipeDistVertical, 0.5f);

                            if (swipeDistVertical > 0.25)
                            {
                                Point.gameObject.SetActive(true);
                                Point.force = swipeDistVertical * ((Squad_sel.speed * 1.1f));
                            }
                            else
                            {
                                if (Point != null)
                                {
                                    Point.gameObject.SetActive(false);
                                }
                            }

                            //поворот призрака
                            NowPos.y = touch.position.y - startPos.y;
                            NowPos.x = touch.position.x - startPos.x;
                            if (Rot_Obj != null)
                            {
                                Rot_Obj.LookAt(new Vector3(Rot_Obj.position.x, Rot_Obj.position.y, 0) + new Vector3(NowPos.x, NowPos.y, 0));
                            }

                            // в конце 
                            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                            {
                                //свайп выбранный и не отпут не ходил
                                if (swipeDistVertical > 0.25 && turn_now == false)
                                {
                                    //проверка количество выбранного объекта с количеством целей дата\ m 
                                    if ((Turn_p == true && touchedObject.gameObject.tag == "Player") || (Turn_p == false && touchedObject.gameObject.tag == "Enemy"))
                                    {
                                        squad Squad_turn = touchedObject.GetComponent<squad>();

                                        Vector3 direct = new Vector3(Rot_Obj.localPosition.x, Rot_Obj.localPosition.y, 0) - new Vector3(NowPos.x, NowPos.y, 0);

                                        //определить направление
                                        int x_set = 1;

                                        if (NowPos.x < 0)
                                        {
                                            x_set = 1;
                                        }
                                        else
                                        {
                                            x_set = -1;
                                        }
                                        turn_now = true;

                                        Squad_turn.Xset(x_set);
                                        Squad_turn.Force(swipeDistVertical, direct.normalized);

                                        Destroy(Rot_Obj.gameObject);
                                    }
                                    else
                                    {
                                        if (Rot_Obj != null)
                                        {
                                            Destroy(Rot_Obj.gameObject);
                                        }
                                    }
                                }
                                else
                                {
                                    if (Rot_Obj != null)
                                    {
                                        Destroy(Rot_Obj.gameObject);
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
        else
        { if (Input.touchCount == 2 && End == false)
            {
                var touch_0 = Input.GetTouch(0);
                var touch_1 = Input.GetTouch(1);


                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    startPos_scl_1 = touch_0.position;
                }
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    startPos_scl_1 = touch_1.position;
                }

                Vector2 touchZeroPrevPos = touch_0.position - touch_0.deltaPosition;
                Vector2 touchOnePrevPos = touch_1.position - touch_1.deltaPosition;

                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touch_0.position - touch_1.position).magnitude;

                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                cam.orthographicSize += deltaMagnitudeDiff * 0.05f;

                cam.orthographicSize = Mathf.Max(cam.orthographicSize, 10);
                cam.orthographicSize = Mathf.Min(cam.orthographicSize, 29.2f);

                if (Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    startPos = touch_0.position;
                    isScaling = true;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    isScaling = true;
                    startPos = touch_1.position;
                }
            }
        }
    }

    //проигрывание определенных звуков
    private void PlayAudioClip(AudioClip clip, float volume)
    {
        GameObject audioObj = new GameObject("One shot audio");//создаем обЪект
        audioObj.transform.position = transform.position;//позиция обЪекта
        AudioSource source = audioObj.AddComponent<AudioSource>();//добавляем источник звука
        source.clip = clip;//клип
        source.volume = volume;//громкость
        source.Play();//играем
        Destroy(audioObj, clip.length);//удаляем
    }
}
