-- The rows a first login needs: the top agent (agent / 123456) with its registration domain,
-- the site settings, the mobile path and the default rebate grade of agents.
INSERT INTO usertable(username, password, myname, gamepassword, agentid, agentset, is_agent, addagent, agent_balance)
VALUES('agent', '123456', N'总代理', '123456', 0, '', 1, 1, 10000)
INSERT INTO agenturl(agentid, url) SELECT id, 'http://www.agent.test' FROM usertable WHERE username = 'agent'
INSERT INTO systemseting(web_url) VALUES('www.agent.test')
INSERT INTO defaulturl(phoneurl, ifdefault) VALUES('m', 1)
INSERT INTO cutproportion(grade, fs_sixlottery, fs_live, fs_game, fs_lottery, fs_fish, fs_chess, fs_sport, usertype, fstype, is_default)
VALUES(N'默认', 0.01, 0.01, 0.01, 0.01, 0.01, 0.01, 0.01, 2, 1, 1)
